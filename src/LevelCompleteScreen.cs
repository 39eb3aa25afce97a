/*
 * Level-complete panel that plays its intro each time it is enabled. On the first continue press
 * only, it plays the outro with two sound effects.
 */
using BELROREN;
using Core.Utils;
using UI;
using UnityEngine;
using UnityEngine.UI;

public class LevelCompleteScreen : MonoBehaviour
{
    private const string ANIM_INTRO = "Intro";
    private const string ANIM_IDLE = "Idle";
    private const string ANIM_OUTRO = "Outro";

    /// <summary>
    /// Cleared in OnEnable, so each showing of the panel accepts exactly one press.
    /// </summary>
    bool m_continuePressed;
    UIAnimator m_animator;

    private void Awake()
    {
        m_animator = GetComponent<UIAnimator>();
    }

    void OnEnable()
    {
        m_continuePressed = false;
        m_animator.PlayAnimation(ANIM_INTRO);
    }

    public void ContinuePressed()
    {
        if(!m_continuePressed)
        {
            SoundManager.PlayEffect(SoundList.Instance.Blip);
            m_animator.PlayAnimation(ANIM_OUTRO);
            m_continuePressed = true;
            SoundManager.PlayEffect(SoundList.Instance.Explossion);
        }
    }
}
