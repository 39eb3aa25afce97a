/*
 * In-game HUD that reacts to gameplay events. A launched car reveals the tap-to-finish button.
 * Once the player car comes to rest, a one-second countdown starts; every scored car refills it,
 * and when it runs out it forces an accident and opens the collect screen. Tapping to finish fires
 * the explosion event and collects damage. One second later it loads the next map, and after
 * another second it returns to the start screen. Event handlers are attached in Awake and removed
 * in OnDestroy.
 */
using BELROREN;
using Core.Utils;
using UI;
using UnityEngine;
using UnityEngine.UI;

public class GameScreen : MonoBehaviour
{
    private const string ANIM_321GO = "321Go";

    [SerializeField]
    private MoneyEarned m_moneyEarnedPrefab = null;
    [SerializeField]
    private UIAnimator m_countdownAnim = null;
    [SerializeField]
    private GameObject m_tapToFinish = null;
    [SerializeField]
    private GameObject m_collectScreen = null;
    [SerializeField]
    private GameObject m_bonusDamage = null;
    [SerializeField]
    private DamagePopUp m_damagePopup = null;
    [SerializeField]
    private Text m_best;
    /// <summary>
    /// Seconds left before the forced accident. AccidentTimeOut counts it down, and
    /// GameEvents_CarScored refills it to 1.
    /// </summary>
    private float m_accidentTimeOut = 0;


    private void Awake()
    {
        GameEvents.PlayerCrashed += GameEvents_PlayerCrashed;
        GameEvents.CarScored += GameEvents_CarScored;
        GameEvents.CarLaunched += GameEvents_CarLaunched;
        GameEvents.PlayerCarStationary += GameEvents_PlayerCarStationary;
    }

    private void OnDestroy()
    {
        GameEvents.PlayerCrashed -= GameEvents_PlayerCrashed;
        GameEvents.CarScored -= GameEvents_CarScored;
        GameEvents.CarLaunched -= GameEvents_CarLaunched;
        GameEvents.PlayerCarStationary -= GameEvents_PlayerCarStationary;
    }

    private void GameEvents_PlayerCrashed()
    {
    }

    private void GameEvents_PlayerCarStationary()
    {
        StartCoroutine(AccidentTimeOut());
    }

    private void GameEvents_CarScored(int amount, Car car)
    {
        // Refilling the countdown keeps the accident from being forced while cars are still
        // scoring.
        m_accidentTimeOut = 1;
    }

    private void GameEvents_CarLaunched()
    {
        m_tapToFinish.SetActive(true);
    }

    System.Collections.IEnumerator AccidentTimeOut()
    {
        m_accidentTimeOut = 1;
        while(m_accidentTimeOut > 0)
        {
            m_accidentTimeOut -= Time.deltaTime;
            yield return null;
        }

        CarManager.Instance.ForceAwareAccident();

        yield return new WaitForSeconds(0.2f);
        m_collectScreen.SetActive(true);
    }

    void OnEnable()
    {
        // A stored best of 1234567 shows as "$1,234,567"; with no stored value the text is "$0".
        m_best.text = "$" + PlayerPrefs.GetInt("best", 0).ToString("#,##0");
    }

    public void OnTapToFinishPressed()
    {
        m_tapToFinish.SetActive(false);
        m_collectScreen.SetActive(false);
        m_bonusDamage.SetActive(true);

        GameEvents.SendExplodeEvent();
        m_damagePopup.Collect();
        SoundManager.PlayEffect(SoundList.Instance.Explossion);
        StartCoroutine(WaitAndTransition());
    }

    System.Collections.IEnumerator WaitAndTransition()
    {
        yield return new WaitForSeconds(1f);
        // Restores normal speed in case PlayerCar's slow motion is still active when the next map
        // loads.
        Time.timeScale = 1;
        GameManager.Instance.GoNextMap();
        yield return new WaitForSeconds(1f);
        GameManager.Instance.Restart();
        m_bonusDamage.SetActive(false);
    }

    public void TestPressed()
    {
        GameManager.Instance.GameOver();
    }
}
