/*
 * Paged tutorial that pauses the game while open and plays one animation per step. It shows the
 * Next, Previous and Close buttons to match the current step. Closing resumes time and stores
 * completion, so later openings show Close from the first step.
 */
using UnityEngine;

public class TutorialScreen : MonoBehaviour
{
    const string ANIM_TUTORIAL = "Tutorial";

    [SerializeField] GameObject m_buttonNext;
    [SerializeField] GameObject m_buttonPrev;
    [SerializeField] GameObject m_buttonClose;
    [SerializeField] UI.UIAnimator m_anim;

    const int nSteps = 3;
    int m_step = 0;

    void OnEnable()
    {
        Init();
    }

    // Use this for initialization
    void Start ()
    {
        Init();
    }
	
    void Init()
    {
        // A time scale of zero pauses scaled time until OnClosePressed sets it back to 1.
        Time.timeScale = 0;
        m_buttonNext.SetActive(true);
        m_buttonPrev.SetActive(false);
        m_step = 0;
        m_buttonClose.SetActive(IsTutorialCompleted());

        PlayAnim();
    }

    public void PressecNext()
    {
        m_step++;
        PlayAnim();
        // Steps run from 0 to nSteps - 1 (0 to 2); Next hides on step 2 and Previous on step 0,
        // which keeps the buttons from leaving that range.
        m_buttonNext.SetActive(m_step != nSteps - 1);
        m_buttonPrev.SetActive(m_step != 0);

        if (m_step == nSteps - 1){
            m_buttonClose.SetActive(true);
        }

        BELROREN.SoundManager.PlayEffect(BELROREN.SoundList.Instance.Blip);
    }

    public void PressedPrevious()
    {
        m_step--;
        PlayAnim();
        m_buttonNext.SetActive(m_step != nSteps - 1);
        m_buttonPrev.SetActive(m_step != 0);

        BELROREN.SoundManager.PlayEffect(BELROREN.SoundList.Instance.Blip);
    }

    public void OnClosePressed()
    {
        Time.timeScale = 1.0f;
        BELROREN.PlayerPrefsExtension.SetBool("TutorialCompleted", true);
        gameObject.SetActive(false);
        BELROREN.SoundManager.PlayEffect(BELROREN.SoundList.Instance.Blip);
    }

    void PlayAnim()
    {
        // Step 1, for example, plays "Tutorial1".
        m_anim.PlayAnimation(ANIM_TUTORIAL + m_step);
    }

    public static bool IsTutorialCompleted()
    {
        return BELROREN.PlayerPrefsExtension.GetBool("TutorialCompleted");
    }

}
