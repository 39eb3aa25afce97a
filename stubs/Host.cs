// Not an engine member: the host entry that does the engine's part for the example and the tests.
// It registers scenes and Resources, keeps prefabs under an inactive root, runs frames, sets
// serialized fields and wires buttons as a scene file would, presses keys, sends application
// messages to every object, and loads and saves PlayerPrefs to a file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace StandIn
{
    public static class Host
    {
        public const float FRAME = 1f / 60;

        private static GameObject s_assets;

        public static void RegisterScene(string name, Action build)
        {
            SceneManager.s_scenes[name] = build;
        }

        public static void RegisterResource(string path, UnityEngine.Object asset)
        {
            Resources.s_assets[path] = asset;
        }

        /// <summary>
        /// A new object under the inactive root that holds prefabs: it gets no messages.
        /// </summary>
        public static GameObject Prefab(string name)
        {
            if (s_assets == null)
            {
                s_assets = new GameObject("Assets");
                s_assets.SetActive(false);
                s_assets.m_kept = true;
            }
            GameObject prefab = new GameObject(name);
            prefab.transform.SetParent(s_assets.transform, false);
            return prefab;
        }

        public static void Frame()
        {
            Engine.Frame(FRAME);
        }

        /// <summary>
        /// Runs the given game time at 60 frames a second.
        /// </summary>
        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / FRAME); i > 0; i--)
            {
                Engine.Frame(FRAME);
            }
        }

        public static void PressKey(KeyCode key)
        {
            Input.s_keysUp.Add(key);
            Engine.Frame(FRAME);
        }

        public static void SetMousePosition(Vector3 position)
        {
            Input.mousePosition = position;
        }

        public static void SetField(object target, string field, object value)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo info = t.GetField(field, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (info != null)
                {
                    info.SetValue(target, value);
                    return;
                }
            }
            throw new ArgumentException(target.GetType().Name + " has no field " + field);
        }

        public static void Wire(Button button, UnityEngine.Object target, string method)
        {
            button.onClick.AddPersistentListener(target, method);
        }

        /// <summary>
        /// Sends a message (OnApplicationPause, OnApplicationQuit) to every awake script.
        /// </summary>
        public static void Broadcast(string message, object argument = null)
        {
            foreach (Component component in Engine.s_components.ToArray())
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour != null && behaviour.m_awoken && behaviour && behaviour.gameObject.activeInHierarchy)
                {
                    Engine.Send(behaviour, message, argument);
                }
            }
        }

        /// <summary>
        /// The live components of a type in the scenes (prefabs left out), in the order they were
        /// made.
        /// </summary>
        public static List<T> Components<T>()
        {
            List<T> found = new List<T>();
            foreach (Component component in Engine.s_components)
            {
                Transform root = component.transform;
                while (root.parent != null)
                {
                    root = root.parent;
                }
                if (component is T && component && root.gameObject != s_assets)
                {
                    found.Add((T)(object)component);
                }
            }
            return found;
        }

        /// <summary>
        /// A live object by name, an active one first.
        /// </summary>
        public static GameObject Find(string name)
        {
            GameObject found = null;
            foreach (Transform t in Components<Transform>())
            {
                if (t.name == name && (found == null || !found.activeInHierarchy))
                {
                    found = t.gameObject;
                }
            }
            return found;
        }

        public static void LoadPrefs(string file)
        {
            if (!File.Exists(file))
            {
                return;
            }
            foreach (string line in File.ReadAllLines(file))
            {
                string[] parts = line.Split('\t');
                if (parts.Length == 3 && parts[0] == "int")
                {
                    PlayerPrefs.SetInt(parts[1], int.Parse(parts[2]));
                }
                else if (parts.Length == 3)
                {
                    PlayerPrefs.SetString(parts[1], parts[2]);
                }
            }
        }

        public static void SavePrefs(string file)
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, object> pair in PlayerPrefs.s_values)
            {
                lines.Add((pair.Value is int ? "int" : "string") + "\t" + pair.Key + "\t" + pair.Value);
            }
            File.WriteAllLines(file, lines);
        }

        /// <summary>
        /// Destroys everything and forgets scenes, Resources, PlayerPrefs and time.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject root in Engine.Roots())
            {
                Engine.DestroyNow(root);
            }
            Engine.FlushDestroys();
            s_assets = null;
            SceneManager.s_scenes.Clear();
            SceneManager.s_loaded.Clear();
            SceneManager.s_active = null;
            Resources.s_assets.Clear();
            PlayerPrefs.s_values.Clear();
            Input.s_keysUp.Clear();
            Time.timeScale = 1;
            Time.time = 0;
            AudioListener.volume = 1;
        }
    }
}
