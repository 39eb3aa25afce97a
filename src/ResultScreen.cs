/*
 * Result screen that plays its intro each time it is enabled. On the first continue press it plays
 * the outro, triggers the car explosion with sounds, then restarts the game after a short delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ResultScreen : MonoBehaviour
{
    const string ANIM_INTRO = "Intro";
    const string ANIM_IDLE = "Idle";
    const string ANIM_OUTRO = "Outro";

    [SerializeField] Text m_completedText;

    private UI.UIAnimator m_animator;
    bool m_continuePressed = false;

    void Awake()
    {
        m_animator = GetComponent<UI.UIAnimator>();
    }

    void OnEnable()
    {
        // Reset on each enable so every showing accepts one continue press.
        m_continuePressed = false;
        m_animator.PlayAnimation(ANIM_INTRO, null);

        var percentage = 0;
        if (percentage > 0)
        {
            m_completedText.text = percentage + "% COMPLETED!";
        }
        else
        {
            m_completedText.text = string.Empty;
        }
    }

    public void ContinuePressed()
    {
        // This guard stops repeated taps from starting several outros and restarts.
        if (!m_continuePressed)
        {
            BELROREN.SoundManager.PlayEffect(BELROREN.SoundList.Instance.Blip);
            m_animator.PlayAnimation(ANIM_OUTRO, null);
            m_continuePressed = true;
            CarManager.Explosion();
            BELROREN.SoundManager.PlayEffect(BELROREN.SoundList.Instance.Explossion);
            StartCoroutine(WaitAndFinish());
        }
    }

    IEnumerator WaitAndFinish()
    {
        // WaitForSeconds follows scaled time, so this waits 0.2 s of game time.
        yield return new WaitForSeconds(0.2f);
        GameManager.Instance.Restart();
    }
}
