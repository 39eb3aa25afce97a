/*
 * Drives one traffic car with physics. Each frame it pushes the rigidbody along its spawn heading
 * and caps its speed, using a higher cap while boosted by Accelerate. Once CarManager reports the
 * accident is known, every fifth frame a raycast from the front marker looks for a car ahead with
 * the same m_hor value. The car then matches a slower moving car's speed, adds drag behind a
 * stopped one, and halts behind a crashed or stopped one. Halt brakes through StopSlowly, which
 * MoveAgain or Accelerate can cancel through m_haltCancelled. Crashes with other cars award cash
 * and XP, and the car is destroyed after it passes two different end triggers.
 */
using System.Collections;
using System.Collections.Generic;
using Core.Utils;
using BELROREN;
using UnityEngine;

public class Car : BaseBehaviour
{
	/// <summary>
	/// Seconds written into m_stopDelay when StopSlowly finishes a halt.
	/// </summary>
	private const float STOP_TIME = 5f;

	public static bool DOUBLE_TAP = true;

    /// <summary>
    /// While m_accelerated is set, Update uses this cap in place of m_maxSpeed.
    /// </summary>
    private const float ACCELERATED_MAX_SPEED = 50f;

    /// <summary>
    /// While m_accelerated is set, Update pushes with this force in place of m_accelerationForce.
    /// </summary>
    private const float ACCELERATED_ACCLEATION = 80f;

    private static HashSet<string> s_carHashSet = new HashSet<string>();

    private Rigidbody m_rigidBody;

	private Collider m_collider;

	/// <summary>
	/// While true, Update does nothing. OnCrashActions sets it on both cars in a crash, and Start
	/// and the Explode event clear it.
	/// </summary>
	private bool m_crashed;

    /// <summary>
    /// Set by SetSide. Front checks and collisions only treat another car as the same traffic when
    /// its value is equal to this one.
    /// </summary>
    private bool m_hor;

    private bool m_autostopped;

    /// <summary>
    /// Makes the drag of 6 apply once. It is cleared on every frame where frontCar is null, and
    /// that includes the four of every five frames that skip the raycast.
    /// </summary>
    private bool m_autoDeccelerated;

    /// <summary>
    /// Boost state: set by Accelerate, and cleared when the car has to slow behind a front car.
    /// </summary>
    private bool m_accelerated;

	public Rigidbody Rigidbody
	{
		get
		{
			return this.m_rigidBody;
		}
	}

    public bool Crashed
    {
        set
        {
            m_crashed = value;
        }
    }

	private float m_hornDelay;

	private float m_stopDelay;

	/// <summary>
	/// Copy of m_maxSpeed taken in Awake, because Update can overwrite m_maxSpeed with a front
	/// car's cap.
	/// </summary>
	private float m_originalSpeed;

    [SerializeField]
    private float m_initialSpeed;

    [SerializeField]
    private float m_maxSpeed;

    [SerializeField]
    private float m_accelerationForce;

    [SerializeField]
    private LayerMask m_frontCollistionMask;

    [SerializeField]
    private GameObject m_front;
    
    [SerializeField]
    private float m_cashEarned = 100f;

    private ParticleSystem m_fastEmmisor;

	public bool Dummy;

    public bool AllowedToTouch
    {
        set
        {
            m_allowedToTouch = value;
        }
    }

    /// <summary>
    /// Starts true so the car drives from its first frame. Halt clears it; MoveAgain and Accelerate
    /// set it again.
    /// </summary>
    private bool m_moving = true;

	private AudioClip m_hornSound;

    private Vector3 m_direction;

    /// <summary>
    /// Counts the frames since the last front check, once the accident is known; it wraps back to 0
    /// at 5.
    /// </summary>
    private int m_frameCOunt;

    /// <summary>
    /// Hit distance divided by the ray length of 14, giving a value from 0 to 1. A hit 7 units
    /// ahead gives 0.5, so the car takes half of the front car's velocity.
    /// </summary>
    private float m_frontCarDistanceNormalized;

    private bool m_cancelNextTOuchUp;

    /// <summary>
    /// Seconds loaded into m_hornDelay by Halt; Update counts it down while the car is not crashed.
    /// </summary>
    private const float PLAYER_STOP_HORN_DELAY = 1.5f;

    /// <summary>
    /// Set through AllowedToTouch or by DownAllowTouch; cleared once the car reaches its second end
    /// trigger.
    /// </summary>
    private bool m_allowedToTouch;

    private float m_mouseDownTime;

    private Vector2 m_mousePos;

    private Vector3 m_carVelocity;

    /// <summary>
    /// Position saved only after StopSlowly has fully braked. Resuming puts it back only when the
    /// halt ran to its end.
    /// </summary>
    private Vector3 m_beforeHaltPosition;

    /// <summary>
    /// Upright pose saved in Start; MoveAgain and Accelerate restore it to undo the tip-over or
    /// crash spin.
    /// </summary>
    private Quaternion m_beforeHaltRotation;

	private bool m_finished;

	/// <summary>
	/// Halt clears it and StopSlowly polls it each frame to stop early. StopSlowly sets it itself
	/// when it finishes, so "not moving and set" means the halt completed.
	/// </summary>
	private bool m_haltCancelled;

	private bool m_tapInProgress;

	/// <summary>
	/// Number of different end triggers entered; the second one schedules destruction.
	/// </summary>
	private int m_ends;

	/// <summary>
	/// Last end trigger counted, so entering the same trigger again in a row does not count twice.
	/// </summary>
	private Collider m_lastCollider;

    public Vector3 FrontOffset
    {
        get
        {
            return m_front.transform.position;
        }
    }

	/// <summary>
	/// Caches the rigidbody and the first child collider. The particle system on this object is
	/// optional and is stopped if present.
	/// </summary>
	protected override void Awake()
	{
		this.m_rigidBody = base.GetComponent<Rigidbody>();
		this.m_collider = base.GetComponentInChildren<Collider>();
        if(m_fastEmmisor == null)
        {
            m_fastEmmisor = GetComponent<ParticleSystem>();
        }     
        if (m_fastEmmisor != null)
        {
            m_fastEmmisor.Stop();
        }

        m_originalSpeed = m_maxSpeed;
        // The horn clip is only cached when SoundList exists; otherwise it stays null.
        if (SoundList.Instance != null)
		{
			this.m_hornSound = SoundList.Instance.Horn;
		}
        // The heading is captured once, so a later tip-over or spin does not change the direction
        // Update pushes in.
        m_direction = transform.forward;
        // Gravity stays off while the car drives; StopSlowly and OnCrashActions turn it on.
        m_rigidBody.useGravity = false;
        // OnDestroy removes this handler, so the static event keeps no reference to a destroyed
        // car.
        GameEvents.Explode += GameEvents_Explode;
	}

    private void OnDestroy()
    {
        GameEvents.Explode -= GameEvents_Explode;
    }

    /// <summary>
    /// After an explosion the car stops pushing and is no longer crashed, so Update only counts
    /// down the horn delay.
    /// </summary>
    private void GameEvents_Explode()
    {
        m_moving = false;
        m_crashed = false;
    }

    public void SetSide(bool hor)
    {
        m_hor = hor;
    }

	protected override void Start()
	{
        // The initial velocity follows transform.forward, which equals m_direction at this point.
        this.m_rigidBody.velocity = transform.forward * m_initialSpeed;
        m_crashed = false;
        // The spawn rotation becomes the upright pose that resuming restores.
        m_beforeHaltRotation = transform.rotation;
    }

	protected override void Update()
	{
        if (!m_crashed)
        {
            if (m_moving)
            {
                // Force is added every frame while moving; there is no drag until the code behind
                // a stopped car sets it.
                m_rigidBody.AddForce(m_direction * (m_accelerated ? ACCELERATED_ACCLEATION : m_accelerationForce));
                // When over the cap, the velocity is set along m_direction at the cap, which also
                // straightens any sideways drift. For example, a cap of 20 and a speed of 23 give
                // 20 along the heading.
                if (m_rigidBody.velocity.magnitude > (m_accelerated ? ACCELERATED_MAX_SPEED : m_maxSpeed))
                {
                    m_rigidBody.velocity = m_direction * (m_accelerated ? ACCELERATED_MAX_SPEED : m_maxSpeed);
                }

                Car frontCar = null;
                // Front checks only start once the accident is known, and then run only on every
                // fifth frame; frontCar stays null on the other frames.
                if (CarManager.AccidentAwared())
                {
                    m_frameCOunt++;
                    if (m_frameCOunt == 5)
                    {
                        frontCar = CheckFrontCollision();
                        m_frameCOunt = 0;
                    }
                }

                if (frontCar != null)
                {
                    if (!frontCar.m_crashed)
                    {
                        if (frontCar.m_moving)
                        {
                            // The car only slows when it is faster than the front car. With the
                            // front car at 10 m/s and 7 units ahead, it drops to 10 × 0.5 = 5 m/s.
                            if (m_rigidBody.velocity.magnitude > frontCar.m_rigidBody.velocity.magnitude)
                            {
                                m_rigidBody.velocity = frontCar.m_rigidBody.velocity * m_frontCarDistanceNormalized;
                                m_fastEmmisor.Stop();
                                // Horn and skid sounds only play when the car was boosted, marking
                                // the forced end of the boost.
                                if (m_accelerated)
                                {
                                    SoundManager.PlayEffect(m_hornSound);

                                    SoundManager.PlayEffect(SoundList.Instance.Skid);
                                }
                                m_accelerated = false;
                                // Taking the front car's cap keeps the clamp in later frames from
                                // pulling it back above that speed.
                                m_maxSpeed = frontCar.m_maxSpeed;
                            }
                        }
                        else if (!m_autoDeccelerated)
                        {
                            m_autoDeccelerated = true;
                            // A front car that is stopped but not crashed gets a drag of 6 once,
                            // to bleed off speed.
                            m_rigidBody.drag = 6f;
                        }
                    }

                    // A crashed or stopped front car makes this car halt. Halt runs again on every
                    // later check that still sees it.
                    if (frontCar.m_crashed || !frontCar.m_moving)
                    {
                        if (CarManager.AccidentAwared())
                        {
                            Halt();
                        }
                    }
                }
                else
                {
                    m_autoDeccelerated = false;
                }
            }

            if (m_hornDelay > 0f)
            {
                m_hornDelay -= Time.deltaTime;
            }
        }
    }

	/// <summary>
	/// Plays the horn once more, half a second after it is started as a coroutine.
	/// </summary>
	private IEnumerator SecondHorn()
	{
		yield return new WaitForSeconds(0.5f);
		SoundManager.PlayEffect(this.m_hornSound);
		yield break;
	}

	/// <summary>
	/// Plays the engine start sound and clears any drag of 6 left from slowing behind a stopped
	/// car. It then restores the pose and drives again.
	/// </summary>
	public void MoveAgain()
	{
		SoundManager.PlayEffect(SoundList.Instance.CarStart);
		this.m_rigidBody.drag = 0f;

        // Running MoveAgain or Accelerate on a car whose halt has ended puts back the position saved
        // at the stop, which undoes the tip-over from StopSlowly; during the slowdown it only
        // cancels the halt.
        if (!m_moving && m_haltCancelled)
        {
            transform.position = m_beforeHaltPosition;
        }
        // Setting this makes a StopSlowly still braking exit on its next frame, before it saves
        // the position or tips the car.
        this.m_haltCancelled = true;
        transform.rotation = m_beforeHaltRotation;
        // Clearing the spin, together with the saved rotation, stands a tipped car upright.
        m_rigidBody.angularVelocity = Vector3.zero;
		m_moving = true;
	}

    /// <summary>
    /// Casts 14 units along transform.forward from the front marker and checks the tag on the hit
    /// collider's parent. It only returns a car whose m_hor value matches this one, recording the
    /// normalized distance. If a PlayerCar is hit instead, this car halts itself and the method
    /// returns null.
    /// </summary>
    private Car CheckFrontCollision()
    {
        float maxRaycastDist = 14f;

        RaycastHit hit;
 
        if (Physics.Raycast(m_front.transform.position, transform.forward, out hit, maxRaycastDist, m_frontCollistionMask))
        {
            if (hit.collider.transform.parent.tag == "Car")
            {
                Car frontCar = hit.collider.transform.parent.GetComponent<Car>();
                if (frontCar != null)
                {
                    if (frontCar.m_hor == m_hor)
                    {
                        m_frontCarDistanceNormalized = hit.distance / maxRaycastDist;
                        return frontCar;
                    }
                   
                }
                // This branch is reached when the hit has no Car component or the car is on the
                // other side.
                if (CarManager.AccidentAwared())
                {
                    PlayerCar playerCar = hit.collider.transform.parent.GetComponent<PlayerCar>();
                    if (playerCar != null)
                    {
                        Halt();
                    }
                }
            }
        }
        return null;
    }

	/// <summary>
	/// Boosts the car and resumes it from a halt. It does nothing while already boosted, and silent
	/// skips the sound. Unlike MoveAgain, it leaves the drag as it is.
	/// </summary>
	public void Accelerate(bool silent = false)
	{
        if (!m_accelerated)
        {
            m_tapInProgress = false;
            if (!silent)
            {
                SoundManager.PlayEffect(SoundList.Instance.Accelerate);
            }
            
            // Same rule as MoveAgain: the saved position only comes back once the halt has
            // finished.
            if (!m_moving && m_haltCancelled)
            {
                transform.position = m_beforeHaltPosition;
            }
            m_haltCancelled = true;
            transform.rotation = m_beforeHaltRotation;
            m_rigidBody.angularVelocity = Vector3.zero;
            m_moving = true;
            m_accelerated = true;
            m_cancelNextTOuchUp = true;
            // Starts the speed particles; Update and OnCrashActions stop them.
            m_fastEmmisor.Play();
        } 
    }

	/// <summary>
	/// Sets m_allowedToTouch after 0.1 seconds, once started as a coroutine.
	/// </summary>
	private IEnumerator DownAllowTouch()
	{
		yield return new WaitForSeconds(0.1f);
        m_allowedToTouch = true;
		yield break;
	}

	/// <summary>
	/// Stops the forward push, arms the horn delay, and starts a new braking coroutine. Each call
	/// starts another one.
	/// </summary>
	public void Halt()
	{
        m_hornDelay = PLAYER_STOP_HORN_DELAY;
        m_moving = false;
        m_haltCancelled = false;
        StartCoroutine(StopSlowly());
    }

    /// <summary>
    /// Brakes linearly over 0.5 s along the starting direction. For example, 20 m/s becomes 10 m/s
    /// at 0.25 s. It exits quietly if the halt is cancelled.
    /// </summary>
    private IEnumerator StopSlowly()
    {
        float speed = m_rigidBody.velocity.magnitude;
        Vector3 speedDirection = m_rigidBody.velocity.normalized;
        float time = 0.5f;
        float timer = 0;
        SoundManager.PlayEffect(SoundList.Instance.Skid);
        while (timer < time)
        {
            if (m_haltCancelled)
            {
                yield break;
            }
            timer += Time.deltaTime;
            float t = timer / time;
            m_rigidBody.velocity = speedDirection * Mathf.Lerp(speed, 0, t);
            yield return null;
        }
        // Once braking is done, the car stops exactly and its position is saved for resuming.
        // Gravity then returns, and the torque tips the car around its local x axis.
        m_rigidBody.velocity = Vector3.zero;     
        m_beforeHaltPosition = this.transform.position;
        m_rigidBody.useGravity = true;
        // The car object and its collider both move to layer 9, the same layer OnCrashActions
        // uses.
        m_collider.gameObject.layer = this.gameObject.layer = 9;
        m_rigidBody.AddRelativeTorque(new Vector3(200, 0, 0));
        m_stopDelay = STOP_TIME;
        // Marks the halt as complete, so a later MoveAgain or Accelerate restores
        // m_beforeHaltPosition.
        m_haltCancelled = true;
        
    }

    /// <summary>
    /// Pays this car's cash through the score event and shows the amount 5 units above the car.
    /// Unlike a collision, it gives no XP.
    /// </summary>
    public void ExplodeActions()
    {      
        int amount = (int)(m_cashEarned * MonoSingleton<UpgradeManager>.Instance.GetCarCashMultiplier());
        GameEvents.SendCarScoreEvent(amount, this);
        Vector3 positionAt = transform.position + new Vector3(0, 5, 0);

        GameManager.Instance.ShowScoreAtPosition(positionAt, "+$" + amount, true);
    }

    private void OnCollisionEnter(Collision coll)
	{
		// Every touch with an object tagged "Car" while this car is not crashed pays cash and XP
		// and raises CarCrashed, whether or not a crash follows.
		if (coll.other.CompareTag("Car"))
		{
			if (!m_crashed)
			{
				Car carScript = coll.other.GetComponent<Car>();
                PlayerCar playerCar = coll.other.GetComponent<PlayerCar>();
                
                int amount = (int)(m_cashEarned * MonoSingleton<UpgradeManager>.Instance.GetCarCashMultiplier()); 
                XPManager.Instance.GiveXP(amount);
                GameEvents.SendCarScoreEvent(amount, this);
                
                ContactPoint firstContact = coll.contacts[0];
                Vector3 positionAt = firstContact.point + new Vector3(0, 5, 0);

                GameManager.Instance.ShowScoreAtPosition(positionAt, "+$" + amount, true);

                // A crash only happens with a same-side traffic car or with a player car that has
                // been launched.
                if (playerCar == null && carScript.m_hor == m_hor)
                {
                    OnCrashActions(carScript, coll);
                }
                else if (playerCar != null && playerCar.Launched)
                {
                    OnCrashActions(carScript, coll);
                    if (GameManager.GameRunning)
                    {
                        // The music fade only happens while the game is running.
                        SoundManager.MusicFade(1, 0.6f, 0.7f, () => {  });
                    }
                }
                GameEvents.SendEventCarCrashed();
            }
        }
	}

	/// <summary>
	/// Switches this car and the other car into crashed physics: constraints are removed, both move
	/// to layer 9, and their particles stop. Only this car's gravity is turned on here. Then one
	/// car gets a push, and the effect and crash sound play.
	/// </summary>
	private void OnCrashActions(Car other, Collision collision)
	{
        var firstContact = collision.contacts[0];
        m_rigidBody.useGravity = true;

        m_crashed = true;
        this.m_rigidBody.constraints = RigidbodyConstraints.None;
		this.m_collider.gameObject.layer = this.gameObject.layer = 9;
		this.m_collider.enabled = false;
        this.m_collider.enabled = true;
        if (m_fastEmmisor != null)
        {
            m_fastEmmisor.Stop();
        }
        

        if (other != null)
		{
            other.m_crashed = true;
            other.m_rigidBody.constraints = RigidbodyConstraints.None;
           	other.m_collider.gameObject.layer = other.gameObject.layer = 9;
		    other.m_collider.enabled = false;
            other.m_collider.enabled = true; 
            if (other.m_fastEmmisor != null)
            {
                other.m_fastEmmisor.Stop();
            }
        }

        Vector3 localContact = firstContact.point - transform.position; 
        // A contact in front of this car's centre lifts this car; a contact behind it lifts the
        // other car. The direction is not normalized: with up (0,1,0) and forward (0,0,1) the
        // blend is (0,0.6,0.4), about 0.72 long, so the force is about 288.
        if (Vector3.Dot(localContact, transform.forward) > 0)
        {
            m_rigidBody.AddForce(Vector3.Lerp(transform.up, transform.forward, 0.4f) * 400);
        }
        else if (other != null)
        {
            other.m_rigidBody.AddForce(Vector3.Lerp(transform.up, transform.forward, 0.4f) * 400);
        }

        CrashVFX.InstantiateIn(firstContact.point);

        SoundManager.PlayEffect(SoundList.Instance.Crash);
    }

	private void OnTriggerEnter(Collider other)
	{
		// Counts different end triggers. The order A, A, B counts 1, then skips the repeat, then
		// reaches 2 and starts the 8 s destruction. Further triggers only raise the count further.
		if (other.CompareTag("EndCollider"))
        {
            if (m_lastCollider == null || m_lastCollider != other)
            {
                m_ends++;

				if (m_ends == 2)
                {
                    StartCoroutine(DestroyLater());
                    m_finished = true;
                    m_allowedToTouch = false;
				}

                m_lastCollider = other;
            }
        }
	}

	/// <summary>
	/// Destroys the whole car object 8 seconds after being started.
	/// </summary>
	private IEnumerator DestroyLater()
	{
		yield return new WaitForSeconds(8f);
		Object.Destroy(this.gameObject);
		yield break;
	}
}
