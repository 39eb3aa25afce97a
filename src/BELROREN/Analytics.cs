using UnityEngine;
using Facebook.Unity;

namespace BELROREN
{
    public class Analytics : MonoBehaviour
    {

        private void Awake()
        {
            // Do not forget this !
            if (Application.platform != RuntimePlatform.Android)
                Application.targetFrameRate = 60;

            // Activation is only reported from the callback, once initialisation is confirmed.
            FB.Init(FBInitCallback);
        }



        void FBInitCallback()
        {
            if (FB.IsInitialized)
            {
                FB.ActivateApp();
            }
        }


        public void OnApplicationPause(bool paused)
        {
            // Check the pauseStatus to see if we are in the foreground
            // or background
            if (!paused)
            {
                //app resume
                if (FB.IsInitialized)
                {
                    FB.ActivateApp();
                }
            }
        }
    }
}
