// Stand-in for the Facebook SDK's app events: Init marks it initialised and calls back, and
// ActivateApp logs the activation to the console. Nothing is sent anywhere.
using System;
using UnityEngine;

namespace Facebook.Unity
{
    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(Action onInitComplete)
        {
            IsInitialized = true;
            onInitComplete();
        }

        public static void ActivateApp()
        {
            Debug.Log("Facebook: app activated");
        }
    }
}
