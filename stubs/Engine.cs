// Stand-in for the Unity engine's player loop, not an engine type: it keeps the live components,
// wakes them, sends messages found by name (private ones too, the most derived first), runs Start,
// Update, coroutines and physics each frame, and destroys at the end of the frame. There is no
// rendering, no fixed-step physics and no script execution order setting.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<Component> s_components = new List<Component>();
        internal static readonly List<Object> s_pendingDestroy = new List<Object>();
        internal static bool s_building;
        internal static string s_buildingScene;

        private static readonly Dictionary<(Type, string), MethodInfo> s_messages = new Dictionary<(Type, string), MethodInfo>();

        internal static void Attach(GameObject go, Component component)
        {
            component.m_gameObject = go;
            go.m_components.Add(component);
            s_components.Add(component);
        }

        /// <summary>
        /// Awake (once) then OnEnable, when the component is alive in an active hierarchy.
        /// </summary>
        internal static void Wake(Component component)
        {
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour == null || !component.gameObject.activeInHierarchy)
            {
                return;
            }
            if (!behaviour.m_awoken)
            {
                behaviour.m_awoken = true;
                Send(behaviour, "Awake");
            }
            if (!behaviour.m_enabledState && behaviour.enabled && behaviour && component.gameObject.activeInHierarchy)
            {
                behaviour.m_enabledState = true;
                Send(behaviour, "OnEnable");
            }
        }

        private static void Disable(Component component)
        {
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null)
            {
                behaviour.StopAllCoroutines();
                if (behaviour.m_enabledState)
                {
                    behaviour.m_enabledState = false;
                    Send(behaviour, "OnDisable");
                }
            }
        }

        internal static List<Component> Subtree(GameObject go)
        {
            List<Component> found = new List<Component>(go.m_components);
            for (int i = 0; i < go.transform.childCount; i++)
            {
                found.AddRange(Subtree(go.transform.GetChild(i).gameObject));
            }
            return found;
        }

        internal static void ActivationChanged(GameObject go, bool wasActive)
        {
            if (s_building || go.m_destroyed || wasActive == go.activeInHierarchy)
            {
                return;
            }
            foreach (Component component in Subtree(go))
            {
                if (wasActive)
                {
                    Disable(component);
                }
                else
                {
                    Wake(component);
                }
            }
        }

        /// <summary>
        /// Runs a scene's builder with no messages, then wakes what it made in the order it was made.
        /// </summary>
        internal static void Build(string scene, Action build)
        {
            string previousScene = s_buildingScene;
            bool wasBuilding = s_building;
            int first = s_components.Count;
            s_buildingScene = scene;
            s_building = true;
            try
            {
                build();
            }
            finally
            {
                s_building = wasBuilding;
                s_buildingScene = previousScene;
            }
            if (!s_building)
            {
                foreach (Component component in s_components.GetRange(first, s_components.Count - first))
                {
                    Wake(component);
                }
            }
        }

        private static MethodInfo FindMessage(Type type, string message)
        {
            MethodInfo method;
            if (!s_messages.TryGetValue((type, message), out method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                }
                s_messages[(type, message)] = method;
            }
            return method;
        }

        /// <summary>
        /// An exception in a message is printed with its stack and stops nothing else.
        /// </summary>
        internal static void Send(MonoBehaviour behaviour, string message, object argument = null)
        {
            MethodInfo method = FindMessage(behaviour.GetType(), message);
            if (method == null)
            {
                return;
            }
            try
            {
                method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static void SendToObject(GameObject go, string message, object argument)
        {
            foreach (Component component in go.m_components.ToArray())
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour != null && behaviour.m_awoken && behaviour)
                {
                    Send(behaviour, message, argument);
                }
            }
        }

        /// <summary>
        /// Moves a coroutine on to its next yield: null waits a frame, WaitForSeconds scaled time.
        /// </summary>
        internal static void Step(MonoBehaviour owner, Coroutine coroutine)
        {
            bool running;
            try
            {
                running = coroutine.m_routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                running = false;
            }
            if (!running || coroutine.m_done)
            {
                coroutine.m_done = true;
                owner.m_coroutines.Remove(coroutine);
                return;
            }
            // Any value other than WaitForSeconds, such as a yielded coroutine or IEnumerator,
            // only waits one frame here; Unity waits for a yielded coroutine to finish.
            WaitForSeconds wait = coroutine.m_routine.Current as WaitForSeconds;
            coroutine.m_resumeFrame = Time.frameCount + 1;
            coroutine.m_resumeTime = wait == null ? 0 : Time.time + wait.m_seconds;
        }

        internal static void Frame(float seconds)
        {
            // Time.deltaTime takes the whole scaled step with no cap, unlike Unity, which clamps
            // it to Time.maximumDeltaTime.
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.frameCount++;
            Physics.Step(Time.deltaTime);
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (Component component in s_components)
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour != null)
                {
                    behaviours.Add(behaviour);
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.m_enabledState && !behaviour.m_started && behaviour)
                {
                    behaviour.m_started = true;
                    Send(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.m_enabledState && behaviour.m_started && behaviour)
                {
                    Send(behaviour, "Update");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                foreach (Coroutine coroutine in behaviour.m_coroutines.ToArray())
                {
                    if (!coroutine.m_done && behaviour && Time.frameCount >= coroutine.m_resumeFrame && Time.time >= coroutine.m_resumeTime)
                    {
                        Step(behaviour, coroutine);
                    }
                }
            }
            Input.s_keysUp.Clear();
            FlushDestroys();
        }

        internal static void FlushDestroys()
        {
            while (s_pendingDestroy.Count > 0)
            {
                Object[] pending = s_pendingDestroy.ToArray();
                s_pendingDestroy.Clear();
                foreach (Object obj in pending)
                {
                    DestroyNow(obj);
                }
            }
            s_components.RemoveAll(c => c.m_destroyed);
        }

        /// <summary>
        /// OnDisable for what was enabled, then OnDestroy for what had woken, children included.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            Component single = obj as Component;
            GameObject go = obj as GameObject ?? (single is Transform ? single.gameObject : null);
            if (obj.m_destroyed || go == null && single == null)
            {
                obj.m_destroyed = true;
                return;
            }
            List<Component> components = go != null ? Subtree(go) : new List<Component> { single };
            foreach (Component component in components)
            {
                Disable(component);
            }
            foreach (Component component in components)
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour != null && behaviour.m_awoken)
                {
                    Send(behaviour, "OnDestroy");
                }
                component.m_destroyed = true;
                component.gameObject.m_components.Remove(component);
            }
            if (go != null)
            {
                foreach (Component component in components)
                {
                    component.gameObject.m_destroyed = true;
                }
                go.transform.Detach();
            }
        }

        internal static List<GameObject> Roots()
        {
            List<GameObject> roots = new List<GameObject>();
            foreach (Component component in s_components)
            {
                if (component is Transform && component.transform.parent == null && !component.m_destroyed)
                {
                    roots.Add(component.gameObject);
                }
            }
            return roots;
        }

        /// <summary>
        /// A prefab is cloned whole: every component with its serialized fields, references inside
        /// the tree pointing at the clones, then the clone is placed under the parent and woken.
        /// </summary>
        internal static Object Clone(Object original, Transform parent)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            bool wasBuilding = s_building;
            s_building = true;
            GameObject copy;
            try
            {
                copy = CloneTree(source, map);
                foreach (KeyValuePair<Object, Object> pair in map)
                {
                    if (pair.Key is Component && !(pair.Key is Transform))
                    {
                        CopyFields(pair.Key, pair.Value, map);
                    }
                }
                copy.name = source.name + "(Clone)";
                copy.m_scene = SceneManagement.SceneManager.GetActiveScene().name;
                copy.transform.SetParent(parent, false);
            }
            finally
            {
                s_building = wasBuilding;
            }
            if (!s_building)
            {
                foreach (Component component in Subtree(copy))
                {
                    Wake(component);
                }
            }
            return original is GameObject ? copy : map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            Transform from = source.transform;
            GameObject copy = new GameObject(source.name, from is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.m_activeSelf = source.m_activeSelf;
            copy.transform.localPosition = from.localPosition;
            copy.transform.localRotation = from.localRotation;
            copy.transform.localScale = from.localScale;
            if (from is RectTransform)
            {
                ((RectTransform)copy.transform).sizeDelta = ((RectTransform)from).sizeDelta;
            }
            map[source] = copy;
            map[from] = copy.transform;
            foreach (Component component in source.m_components)
            {
                if (!(component is Transform))
                {
                    Component clone = (Component)Activator.CreateInstance(component.GetType());
                    Attach(copy, clone);
                    map[component] = clone;
                }
            }
            for (int i = 0; i < from.childCount; i++)
            {
                CloneTree(from.GetChild(i).gameObject, map).transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        /// <summary>
        /// What the engine serializes: public and [SerializeField] fields of scripts, and the
        /// engine components' own data.
        /// </summary>
        private static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (!field.IsDefined(typeof(NonSerializedAttribute)) && !field.IsInitOnly && (field.IsPublic || field.IsDefined(typeof(SerializeField)) || t.Assembly == typeof(Engine).Assembly))
                    {
                        field.SetValue(to, Remap(field.GetValue(from), map));
                    }
                }
            }
        }

        /// <summary>
        /// As the engine's serialization does, a script's serialized arrays start empty, not null.
        /// </summary>
        internal static void InitSerialized(Component component)
        {
            for (Type t = component.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (field.FieldType.IsArray && field.GetValue(component) == null && (field.IsPublic || field.IsDefined(typeof(SerializeField))))
                    {
                        field.SetValue(component, Array.CreateInstance(field.FieldType.GetElementType(), 0));
                    }
                }
            }
        }

        internal static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object obj = value as Object;
            Object clone;
            if (obj != null && map.TryGetValue(obj, out clone))
            {
                return clone;
            }
            Array array = value as Array;
            if (array != null)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                }
                return copy;
            }
            UI.Button.ButtonClickedEvent clicked = value as UI.Button.ButtonClickedEvent;
            // Values other than engine objects, arrays and click events pass through as the same
            // reference. A List or [Serializable] class field is therefore shared between prefab
            // and clone, while Unity's Instantiate gives the clone its own copy.
            return clicked != null ? clicked.Remap(map) : value;
        }
    }
}
