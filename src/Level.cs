/*
 * Root of a loaded map: it announces itself on Awake so MapLoader can place it, and it exposes its
 * entry bound, exit bound and car launch point.
 */
using UnityEngine;

public class Level : MonoBehaviour
{
    [SerializeField]
    private Transform m_initialBound;
    [SerializeField]
    private Transform m_finalBound;
    [SerializeField]
    private Transform m_carLaunchPoint;

    public Vector3 InitialPosition
    {
        // The bounds are read as local positions, while the launch point is read in world space.
        get { return m_initialBound.localPosition; } 
    }

    public Vector3 FinalPosition
    {
        get { return m_finalBound.localPosition; }
    }

    public Vector3 LaunchPosition
    {
        get { return m_carLaunchPoint.position; }
    }
    // Use this for initialization
    void Awake()
    {
        GameEvents.SendEventLevelLoaded(this);
    }

}
