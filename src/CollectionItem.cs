/*
 * Shows a collection entry as unlocked (white icon) or locked (black icon) from PlayerPrefs flags
 * keyed by the item name.
 */
using UnityEngine;
using UnityEngine.UI;
using BELROREN;

public class CollectionItem : MonoBehaviour
{
    [SerializeField]
    private string m_trackItem;
    [SerializeField]
    private GameObject m_newBadge;
    [SerializeField]
    private Image m_icon;

    private void OnEnable()
    {
        m_newBadge.SetActive(false);

        if (PlayerPrefsExtension.GetBool("Unlocked" + m_trackItem))
        {
            m_icon.color = Color.white;

            if (PlayerPrefsExtension.GetBool("UnlockedNew" + m_trackItem))
            {
                m_newBadge.SetActive(true);
                // The flag is cleared right away, so the "new" badge appears on only one enable
                // after unlocking.
                PlayerPrefsExtension.SetBool("UnlockedNew" + m_trackItem, false);
            }

        }
        else
        {
            m_icon.color = Color.black;
        }
    }

}
