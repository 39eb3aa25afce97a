/*
 * Scene-persistent catalog of audio clips that other code reads through the singleton Instance.
 * The first copy survives scene loads; later copies destroy themselves.
 */
using UnityEngine;

namespace BELROREN{
public class SoundList : MonoBehaviour {

    [Header("UI")]
    public AudioClip Blip;
    public AudioClip Pop;
    public AudioClip Cash;
    public AudioClip Talk;
    public AudioClip HighScore;

    [Header("Music")]
    [SerializeField]
    private AudioClip m_musicMain;
    public AudioClip GameMusic;
    public AudioClip MenuMusic;

    [Header("Your game sounds")]
    public AudioClip Crash;

    public AudioClip[] Horns;
    public AudioClip[] Skids;
    public AudioClip[] CarStarts;
    public AudioClip[] Accelerations;

    public AudioClip Explossion;

    public AudioClip CountDownX;
    public AudioClip CountDown0;

    public AudioClip OnePlus;
    public AudioClip OneMinus;

    /// <summary>
    /// One shared generator feeds all four random clip getters below.
    /// </summary>
    System.Random random = new System.Random();
    
    static private SoundList s_instance;
    public static SoundList Instance
    {
        get
        {
            return s_instance;
        }
    }

    private float m_musicVolume;

    void Awake()
    {
        if (s_instance == null)
        {
            s_instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Each read picks a random clip from its array, so two reads may differ. An empty array makes
    /// the getter throw IndexOutOfRangeException, because Next(0) returns 0.
    /// </summary>
    public AudioClip Horn { get { return Horns[random.Next(Horns.Length)]; } }
    public AudioClip CarStart { get { return CarStarts[random.Next(CarStarts.Length)]; } }
    public AudioClip Skid{get{return Skids[random.Next(Skids.Length)];}}
    public AudioClip Accelerate{get{return Accelerations[random.Next(Accelerations.Length)];}}
}
}
