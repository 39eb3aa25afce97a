/*
 * Scene-persistent audio player with one music source and a pool of effect sources taken from the
 * AudioSource components on its own GameObject. Its static API forwards to the singleton, so a
 * SoundManager must have run Awake first. Music and effect mute flags load from PlayerPrefs in
 * Awake, are saved on every change and are checked before a clip plays. MusicFade drives the music
 * volume through a coroutine.
 */
using UnityEngine;
using System.Collections;

namespace BELROREN{
public class SoundManager : MonoBehaviour {
    
    [SerializeField]
    private AudioSource m_musicSource;

    private AudioSource[] m_sources;

    private int m_currentSource;

    private const string MUTE_EFFECTS_PREF = "MuteEffects";
    private const string MUTE_MUSIC_PREF = "MuteMusic";

    [SerializeField]
    private bool m_stopMusicOnMute;

    private static SoundManager s_instance;
    public static SoundManager Instance
    {
        get
        {
            return s_instance;
        }
    }

    private bool m_muteMusic;
    private bool m_muteEffects;
    private float m_musicVolume;

    [SerializeField]
    private bool m_useExternalAudioSources = true;

    void Awake()
    {
        if (s_instance == null)
        {
            s_instance = this;

            m_sources = GetComponents<AudioSource>();

            // Missing prefs read as 0, so a first launch starts unmuted; these calls also write
            // the flags back.
            MuteEffects(PlayerPrefs.GetInt(MUTE_EFFECTS_PREF) > 0);
            MuteMusic(PlayerPrefs.GetInt(MUTE_MUSIC_PREF) > 0);

            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        m_musicVolume = GetMusicVolume();
    }

    public static void PlayEffect(AudioClip clip)
    {
        s_instance.PlayEffectInternal(clip);
    }

    private void PlayEffectInternal(AudioClip clip)
    {
        if (!m_muteEffects && clip != null)
        {
            // Effect sources are used round robin, e.g. with three sources the calls go 0, 1, 2,
            // 0, so a new effect can cut off whatever that source is still playing.
            AudioSource source = m_sources[m_currentSource];
            m_currentSource++;
            if (m_currentSource >= m_sources.Length)
            {
                m_currentSource = 0;
            }
            source.clip = clip;
            source.Play();
        }
    }

    public static void PlayMusic(AudioClip clip, bool loop = true)
    {
        s_instance.PlayMusicInternal(clip, loop);
    }

    private void PlayMusicInternal(AudioClip clip, bool loop)
    {
        if (clip != null)
        {
            // The clip is assigned even while muted, so unmuting with stop-on-mute enabled starts
            // it.
            m_musicSource.clip = clip;
            m_musicSource.loop = loop;
            if (!m_muteMusic)
            {
                m_musicSource.Play();
            }
        }
    }

    public static float GetMusicVolume()
    {
        return s_instance.m_musicSource.volume;
    }

    public static void SetMusicVolume(float volume)
    {
        s_instance.m_musicSource.volume = volume;
    }

    public static void StopMusic()
    {
        s_instance.m_musicSource.Stop();
    }

    public static void MuteMusic(bool mute)
    {
        s_instance.m_muteMusic = mute;
        PlayerPrefs.SetInt(MUTE_MUSIC_PREF, s_instance.m_muteMusic ? 1 : 0);

        // Without this flag, muting only blocks future PlayMusic calls and leaves current music
        // running.
        if (s_instance.m_stopMusicOnMute)
        {
            if (mute)
            {
                s_instance.m_musicSource.Stop();
            }else
            {
                s_instance.m_musicSource.Play();
            }
        }
        
    }

    public static void MuteEffects(bool mute)
    {
        s_instance.m_muteEffects = mute;
        PlayerPrefs.SetInt(MUTE_EFFECTS_PREF, s_instance.m_muteEffects ? 1 : 0);

        if (s_instance.m_useExternalAudioSources)
        {
            // AudioListener.volume is global, so muting effects this way silences music too.
            AudioListener.volume = mute ? 0 : 1;
        }
    }

    public static void MuteAllToggle()
    {
        // Each flag is flipped from its saved value on its own, so a mixed state stays mixed, just
        // swapped.
        MuteEffects(PlayerPrefs.GetInt(MUTE_EFFECTS_PREF) > 0 ? false : true);
        MuteMusic(PlayerPrefs.GetInt(MUTE_MUSIC_PREF) > 0 ? false : true);
    }

    public static bool IsEffectMuted()
    {
        return s_instance.m_muteEffects;
    }

    public static bool IsMusicMuted()
    {
        return s_instance.m_muteMusic;
    }

    public static bool IsMusicPlaying()
    {
        return s_instance.m_musicSource.isPlaying;
    }

    IEnumerator CoroutinerMusicFade(float time, float initial, float end, System.Action callback = null)
    {
        float timer = 0;
        // Volume is lerped by the elapsed fraction, e.g. time 2 from 1 to 0 gives 0.5 after one
        // second. A time of 0 skips the loop and sets the end volume at once.
        while(timer < time)
        {
            timer += Time.deltaTime;
            s_instance.m_musicSource.volume = Mathf.Lerp(initial, end, timer/time);

            yield return null;
        }

        s_instance.m_musicSource.volume = end;
        if (callback != null)
            callback();

    }

    public static void MusicFade(float time, float initial, float end, System.Action callback = null)
    {
        // Stopping all coroutines first means only one fade runs at a time, and a fade cut short
        // never calls its callback.
        s_instance.StopAllCoroutines();
        s_instance.StartCoroutine(s_instance.CoroutinerMusicFade(time, initial, end, callback));
    }

}
}
