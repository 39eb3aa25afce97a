using UnityEngine;

/// <summary>
/// Plays any number of PatternMovements in any back and forth loop
/// </summary>
public class Pattern : MonoBehaviour {

    /// <summary>
    /// Filled in Awake with every PatternMovement on this object, in component order. At least one
    /// is needed or indexing fails.
    /// </summary>
    private PatternMovement[] m_movements;

    private bool m_backWards = false;

    /// <summary>
    /// Start offset in seconds. Play consumes it to pick the starting movement, and afterwards it
    /// holds each movement's leftover time.
    /// </summary>
    [SerializeField]
    private float m_timeOffset = 0;

    //If end of patern reached play backwards.
    //False plays from beginning.
    [SerializeField]
    private bool m_pingpong =false;

    //index of current patternMovement
    private int m_current = -1;


    [SerializeField]
    private float m_speedMultiplier = 1;

    [SerializeField]
    private bool m_playOnStart = true;

    #region Unity Events

    private void Awake()
    {
        m_movements = GetComponents<PatternMovement>();
    }

    public void PlayPattern()
    {
        PlayNext();
    }
    void Start ()
    {
        if (m_playOnStart)
            PlayNext();
    }
    #endregion //Unity Events

    /// <summary>
    /// Grab next pattern movement and play it.
    /// </summary>
    private void PlayNext()
    {
        //Either goind backwards or forward in the index
        m_current += m_backWards ? -1 : 1;

        
        if (m_backWards)
        {
            //Reset pattern if we're back at beginning.
            if (m_current < 0)
            {
                m_current = 0;
                m_backWards = false;
            }
            Play();   
        }
        else
        { 
            //Reset pattern if at the end.
            if (m_current >= m_movements.Length)
            {
                if (m_pingpong)
                {
                    m_backWards = true;
                    // Each end plays twice in a row, once each way. With three movements the order
                    // is 0,1,2,2 back,1 back,0 back,0,1 and so on.
                    m_current = m_movements.Length - 1;                
                }
                else
                {
                    m_current = 0;
                }                  
            }
            Play(); 
        }

    }

    private void Play()
    {
        //If we're behind the starting pattern go to the next one in order to find the next start
        if (m_timeOffset < 0)
        {
            // Going forward, the decrement cancels PlayNext's increment, so the same movement's
            // duration is added until the offset is non-negative: -3 with duration 2 gives -1,
            // then 1.
            m_timeOffset += m_movements[m_current].Duration;
            m_current--;
            PlayNext();
        }
        //If we get passed the time for the pattern, go to next one with new offset
        else if (m_timeOffset >= m_movements[m_current].Duration)
        {
            // Skips whole movements: offset 5 with durations 2,2,2 skips two and starts the third
            // 1 second in.
            m_timeOffset -= m_movements[m_current].Duration;
            PlayNext();
        }
        //Start us at the found starting pattern and with residual time for offset
        else if (m_backWards)
        {
            // If playing backwards change start point to the end of the movement 
            m_movements[m_current].PlayBackwards((float residualTime) =>
            {
                // Leftover time from the finished movement becomes the next movement's offset.
                m_timeOffset = residualTime;
                PlayNext();
            }, m_timeOffset, m_speedMultiplier);

        }
        else
        {
            //If playing normally start from the beginning            
            m_movements[m_current].Play((float residualTime) =>
            {
                m_timeOffset = residualTime;
                PlayNext();
            }, m_timeOffset, m_speedMultiplier);
        }
    }



}
