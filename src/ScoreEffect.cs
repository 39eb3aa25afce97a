/*
 * Floating text that plays a score or penalty animation and destroys its own object once that
 * animation finishes.
 */
using TMPro;
using UnityEngine;

public class ScoreEffect : MonoBehaviour
{
    [SerializeField]
    private TextMeshPro m_text;
    [SerializeField]
    private UI.UIAnimator m_anim;

    private const string ANIM_SCOREFEEDBACK = "ScoreFeedback";
    private const string ANIM_PENALTYFEEDBACK = "PenaltyFeedback";

    public void SetText(string text, bool good = true)
    {
        m_text.text = text;
        // good picks the score animation; false picks the penalty one.
        m_anim.PlayAnimation(good ? ANIM_SCOREFEEDBACK : ANIM_PENALTYFEEDBACK, () =>
        {
            Destroy();
        }, 0, false);
    }

    public void Destroy()
    {
        Destroy(this.gameObject);
    }
}
