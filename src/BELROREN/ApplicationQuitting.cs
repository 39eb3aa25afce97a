using UnityEngine;

namespace BELROREN
{
    /// <summary>
    /// Just a simple Quit Class
    /// </summary>
    public class ApplicationQuitting
    {
        /// <summary>
        /// Defaults to false. Nothing in this class sets it.
        /// </summary>
        public bool quitting;
    }
}
