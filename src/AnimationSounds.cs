using UnityEngine;
using UnityEngine.UI;
using BELROREN;

/// <summary>
/// Method names must match the function names set on the animation events. Renaming one stops its
/// event from reaching it.
/// </summary>
public class AnimationSounds : MonoBehaviour
{
    // These functions are called by animation events

    public void CountDown0()
    {
        SoundManager.PlayEffect(SoundList.Instance.CountDown0);
    }

    public void CountDownX()
    {
        SoundManager.PlayEffect(SoundList.Instance.CountDownX);
    }
}
