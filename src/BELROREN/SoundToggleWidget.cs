/*
 * Switches the on and off objects to match the effects mute flag. Pressing toggles both music and
 * effects mute through SoundManager, then refreshes them.
 */
using UnityEngine;
using BELROREN;

namespace BELROREN{
public class SoundToggleWidget : MonoBehaviour {
	
    [SerializeField]
    private GameObject m_on, m_off;


    void Start() {
        UpdateVisuals();
    }

    private void UpdateVisuals()
    {
        bool isOff = SoundManager.IsEffectMuted();
        m_on.SetActive(!isOff);
        m_off.SetActive(isOff);
    }

    public void OnMusicTooglePressed()
    {
        SoundManager.MuteAllToggle();
        UpdateVisuals();
    }
}
}
