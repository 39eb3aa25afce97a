using UnityEngine;

namespace BELROREN
{
    /// <summary>
    /// Instance is found in the scene, or made on a new object, on first use; Init runs once then.
    /// </summary>
    public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
    {
        private static T s_instance;
        public static T Instance
        {
            get
            {
                if (s_instance == null)
                {
                    s_instance = FindObjectOfType<T>();
                    if (s_instance == null)
                    {
                        s_instance = new GameObject(typeof(T).Name).AddComponent<T>();
                    }
                    s_instance.Init();
                }
                return s_instance;
            }
        }

        protected abstract void Init();
    }
}
