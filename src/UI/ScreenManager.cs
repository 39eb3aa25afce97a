using UnityEngine;

namespace UI
{
    /// <summary>
    /// Knows the root canvas that popups open on. Made on first use, so it can be reached from any
    /// Awake.
    /// </summary>
    public class ScreenManager
    {
        private static ScreenManager s_instance;
        public static ScreenManager Instance
        {
            get
            {
                if (s_instance == null)
                {
                    s_instance = new ScreenManager();
                }
                return s_instance;
            }
        }

        private Canvas m_rootCanvas;
        public Canvas RootCanvas
        {
            get { return m_rootCanvas; }
        }

        public void SetRootCanvas(Canvas canvas)
        {
            m_rootCanvas = canvas;
        }
    }
}
