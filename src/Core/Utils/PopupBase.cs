using UI;
using UnityEngine;

namespace Core.Utils
{
    /// <summary>
    /// A popup is a prefab in Resources, opened on the ScreenManager's root canvas.
    /// </summary>
    public class PopupBase : MonoBehaviour
    {
        public static T ShowPopup<T>(string prefabPath) where T : PopupBase
        {
            GameObject prefab = Resources.Load<GameObject>(prefabPath);
            GameObject popup = Instantiate(prefab, ScreenManager.Instance.RootCanvas.transform);
            return popup.GetComponent<T>();
        }

        public void Close()
        {
            Destroy(gameObject);
        }
    }
}
