/*
 * Moves the camera rig to transforms sent through NewCameraPosition. The first one sets position,
 * rotation and scale at once; later ones glide the position at m_speed along m_curve, then tell
 * GameManager the transition is done. ApproachToTarget records the current position and zooms
 * toward a target. ReturnToInitialPosition eases back to that recorded position.
 */
using System.Collections;
using UnityEngine;

public class GameCamera : MonoBehaviour
{
    [SerializeField]
    private AnimationCurve m_curve;

    [SerializeField]
    private float m_speed;

    [SerializeField]
    private AnimationCurve m_zoomInCurve;

    [SerializeField]
    private AnimationCurve m_zoomOutCurve;

    /// <summary>
    /// False until the first camera position arrives, which is applied instantly instead of
    /// animated.
    /// </summary>
    private bool hasCamera;

    private Vector3 m_newPosition;

    private Quaternion m_newRotation;

    private Vector3 m_newScale;

    public static GameCamera Instance;

    private Vector3 m_initialPosition;

	private void Awake()
    {
        Instance = this;
        GameEvents.NewCameraPosition += GameEvents_NewCameraPosition;
    }

    private void OnDestroy()
    {
        GameEvents.NewCameraPosition -= GameEvents_NewCameraPosition;
    }

    private void GameEvents_NewCameraPosition(Transform other)
    {
        if (!hasCamera)
        {
            transform.position = other.position;
            transform.rotation = other.rotation;
            transform.localScale = other.localScale;
            hasCamera = true;
        }
        else
        {
            m_newPosition = other.position;
            m_newRotation = other.rotation;
            m_newScale = other.localScale;

            StartCoroutine(CameraTravel());
        }
    }

    IEnumerator CameraTravel()
    {
        // Duration is distance divided by speed, so 50 units at 25 take 2 s. With no distance the
        // loop is skipped and the finish runs at once.
        float time = ((this.transform.position - m_newPosition).magnitude) / m_speed;
        float timer = 0;

        var initialPos = this.transform.position;

        while (timer < time)
        {
            timer += Time.deltaTime;
            var t = timer / time;

            transform.position = Vector3.Lerp(initialPos, m_newPosition, m_curve.Evaluate(t));

            yield return null;
        }

        // Setting the target exactly guarantees the end point before GameManager is told the move
        // is done.
        transform.position = m_newPosition;
        GameManager.Instance.FinishMapTransition();
    }
    
    public void ApproachToTarget(GameObject target, float zoomInTime)
    {
        // The position recorded here is where ReturnToInitialPosition goes back to.
        m_initialPosition = transform.position;
        StartCoroutine(ApproachtToTargetCoroutine(target, zoomInTime));
    }

    public void ReturnToInitialPosition(float zoomOutTime)
    {
        StartCoroutine(ReturnCoroutine(zoomOutTime));
    }

    private  IEnumerator ApproachtToTargetCoroutine(GameObject target, float zoomInTime)
    {
        float distance = 100;

        var initialPos = transform.position;

        // Backs off 100 units against the main camera's view direction, so the target stays in
        // front of the camera.
        var direction = Camera.main.transform.forward * -1;        
        var newPosition = target.transform.position + (direction * distance);
        float time = zoomInTime;
        float timer = 0;
        
        while (timer < time)
        {
            timer += Time.deltaTime;
            var t = timer / time;
            // The goal is recomputed every frame, so the zoom follows a moving target.
            newPosition = target.transform.position + (direction * distance);
            transform.position = Vector3.Lerp(initialPos, newPosition, m_zoomInCurve.Evaluate(t));               

            yield return null;
        }        
    }

    IEnumerator ReturnCoroutine(float zoomOutTime)
    {

        var initialPos = this.transform.position;

        float time = zoomOutTime;
        float timer = 0;

        while (timer < time)
        {
            timer += Time.deltaTime;
            var t = timer / time;

            // Eases from wherever the camera is now back to the position recorded by the last
            // ApproachToTarget.
            transform.position = Vector3.Lerp(initialPos, m_initialPosition, m_zoomOutCurve.Evaluate(t));            

            yield return null;
        }
    }
}
