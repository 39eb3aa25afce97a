using UnityEngine;

namespace BELROREN
{
    /// <summary>
    /// Just a simple Quit Class
    /// </summary>
    public class ApplicationQuitting : MonoBehaviour
    {
        /// <summary>
        /// Defaults to false; set when the application quits.
        /// </summary>
        public bool quitting;

        private void OnApplicationQuit()
        {
            quitting = true;
        }
    }
}
