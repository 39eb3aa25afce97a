/*
 * Car that Launch sends off with one forward impulse. After launch, Update looks ahead and to both
 * sides for obstacles to start a slow-motion camera moment, and reports once when the car comes to
 * rest. On the Explode event it pushes itself upward and throws nearby cars outward. Its first
 * collision with another car marks a crash and slows it down. A launched car destroys itself when
 * the game restarts.
 */
using System.Collections;
using System.Collections.Generic;
using Core.Utils;
using UnityEngine;

public class PlayerCar : BaseBehaviour
{
    public Rigidbody body {  get { return m_body; } }

    [SerializeField]
    private GameObject m_front = null;
    [SerializeField]
    private LayerMask m_frontCollistionMask = 0;

    public bool Crashed
    {
        get { return m_crashed; }
    }

    private bool m_crashed = false;

    public bool Launched
    {
        get { return m_launched; }
    }

    private bool m_launched = false;

    public void Launch()
    {
        if(!m_launched)
        {
            body.AddForce(transform.forward * 60, ForceMode.Impulse);
            GameEvents.CarLaunched();
            // m_launched is raised a frame later, giving the physics step time to apply the
            // impulse before Update starts testing for zero velocity.
            StartCoroutine(OneFrameDelayedFlag());
        }
    }

    IEnumerator OneFrameDelayedFlag()
    {
        yield return null;
        m_launched = true;
    }

    private Rigidbody m_body = null;
    private bool m_startedZooming = false;

    private bool m_sentStationaryEvent = false;
    private BoxCollider m_boxCollider = null;

    protected override void Awake()
    {
        base.Awake();
        m_body = GetComponent<Rigidbody>();
        GameEvents.Explode += GameEvents_Explode;
        GameEvents.RestartGame += GameEvents_RestartGame;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        GameEvents.Explode -= GameEvents_Explode;
        GameEvents.RestartGame -= GameEvents_RestartGame;
    }

    private void GameEvents_Explode()
    {
        // Each collider in the 10-unit sphere is handled on its own, so a car with several
        // colliders is pushed once per collider.
        Collider[] colliders = Physics.OverlapSphere(transform.position, 10);
        for (int i = 0; i < colliders.Length; i++)
        {
            Rigidbody ofRigid = colliders[i].attachedRigidbody;
            if(ofRigid != null && ofRigid.tag == "Car")
            {
                if(ofRigid.gameObject == this.gameObject)
                {
                    // This car only gets an upward push, with no torque and no explosion effect.
                    body.AddForce(Vector3.up * UpgradeManager.Instance.GetExplosionForce(), ForceMode.Impulse);
                    continue;
                }

                Vector3 direction = (ofRigid.transform.position - this.transform.position).normalized;
                // Adding up before normalising lifts the push: a car lying straight along +x is
                // pushed along (1,1,0)/√2, about 45 degrees upward.
                ofRigid.AddForce((direction + Vector3.up).normalized * UpgradeManager.Instance.GetExplosionForce(), ForceMode.Impulse);
                // A horizontal axis perpendicular to the push, so the car tumbles away from this
                // car; for direction (1,0,0) the axis is (0,0,-1).
                Vector3 torqueVector = new Vector3(direction.z, 0, -direction.x);
                ofRigid.AddTorque(torqueVector * 60f);

                GameObject explosion = Instantiate(Resources.Load("Prefabs/Explosion")) as GameObject;
                explosion.transform.position = transform.position;
                StartCoroutine(KillObject(explosion));
                ofRigid.GetComponent<Car>().ExplodeActions();
            }
        }
    }

    IEnumerator KillObject(GameObject obj)
    {
        yield return new WaitForSeconds(2);
        Destroy(obj);
    }





	void Update()
	{
		if(m_launched)
		{
			// The raycasts stop once the slow-motion moment has begun, the car has crashed, or it
			// has come to rest.
			if(!m_startedZooming && !m_crashed && !m_sentStationaryEvent)
			{
                RaycastHit hit = new RaycastHit();

                bool result = Physics.Raycast(m_front.transform.position, transform.forward, out hit, 10f, m_frontCollistionMask);
                if(!result)
                {
                    result = Physics.Raycast(transform.position, transform.right * -1, out hit, 15f, m_frontCollistionMask);
                }
                if(!result)
                {
                    result = Physics.Raycast(transform.position, transform.right, out hit, 15f, m_frontCollistionMask);
                }
                
                if(result)
                {
                    m_startedZooming = true;
                    StartCoroutine(DramaticMoment());
                }
            }

            if(!m_sentStationaryEvent)
            {
                
                // Sent at most once per car, on the first frame after launch when the speed is
                // approximately zero.
                if(Mathf.Approximately(m_body.velocity.magnitude, 0))
                {
                    GameEvents.SendPlayerCarStationary();
                    m_sentStationaryEvent = true;
                }
            }
		}
	}

    IEnumerator DramaticMoment()
    {
        GameCamera.Instance.ApproachToTarget(this.gameObject, 0.5f);
        yield return new WaitForSeconds(0.25f);

        Time.timeScale = 0.2f;
        // WaitForSeconds counts scaled time, so 0.2 scaled seconds at a time scale of 0.2 last
        // about one real second.
        yield return new WaitForSeconds(1f * Time.timeScale);
        Time.timeScale = 1.0f;

        GameCamera.Instance.ReturnToInitialPosition(1);
    }

    private void OnCollisionEnter(Collision collision)
    {
        if(collision.gameObject.tag == "Car")
        {
            if(!m_crashed)
            {
                m_crashed = true;
                GameManager.Instance.PlayerCrashed();

                // A velocity of (30,0,0) drops to (10,0,0).
                m_body.velocity = m_body.velocity / 3;
            }
        }
    }

    private void GameEvents_RestartGame()
    {
        // A car that was never launched survives the restart.
        if(m_launched)
            Destroy(this.gameObject);
    }


}
