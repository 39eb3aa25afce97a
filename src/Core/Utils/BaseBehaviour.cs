using UnityEngine;

namespace Core.Utils
{
    /// <summary>
    /// MonoBehaviour whose engine messages can be overridden. OnReEnable runs on every enable after
    /// the first one, so a screen can refresh when it is shown again.
    /// </summary>
    public class BaseBehaviour : MonoBehaviour
    {
        private bool m_enabledOnce = false;

        protected virtual void Awake()
        {
        }

        protected virtual void Start()
        {
        }

        protected virtual void Update()
        {
        }

        protected virtual void OnEnable()
        {
            if (m_enabledOnce)
            {
                OnReEnable();
            }
            m_enabledOnce = true;
        }

        protected virtual void OnReEnable()
        {
        }

        protected virtual void OnDestroy()
        {
        }
    }
}
