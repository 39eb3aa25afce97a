// Stand-in for Unity UI (UnityEngine.UI) and the event system's pointer interfaces: graphics,
// texts, images and buttons are plain data; nothing is laid out, drawn or hit-tested. A button's
// onClick holds the calls a scene wires (target and method name, kept through Instantiate) and a
// tap invokes them.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.UI
{
    public class VertexHelper
    {
        private readonly List<Vector3> m_positions = new List<Vector3>();

        public int currentVertCount { get { return m_positions.Count; } }

        /// <summary>
        /// Colour and uv0 are dropped and only positions are kept, unlike Unity's VertexHelper,
        /// which stores all three.
        /// </summary>
        public void AddVert(Vector3 position, Color color, Vector2 uv0)
        {
            m_positions.Add(position);
        }

        public void Clear()
        {
            m_positions.Clear();
        }
    }

    public abstract class Graphic : MonoBehaviour
    {
        public Color color = Color.white;

        public virtual void SetMaterialDirty()
        {
        }

        public virtual void SetVerticesDirty()
        {
        }

        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
        public bool supportRichText = true;
    }

    public class VerticalLayoutGroup : MonoBehaviour
    {
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            private readonly List<KeyValuePair<Object, string>> m_calls = new List<KeyValuePair<Object, string>>();

            internal void AddPersistentListener(Object target, string method)
            {
                m_calls.Add(new KeyValuePair<Object, string>(target, method));
            }

            internal ButtonClickedEvent Remap(Dictionary<Object, Object> map)
            {
                ButtonClickedEvent copy = new ButtonClickedEvent();
                foreach (KeyValuePair<Object, string> call in m_calls)
                {
                    copy.AddPersistentListener((Object)Engine.Remap(call.Key, map), call.Value);
                }
                return copy;
            }

            /// <summary>
            /// Only the persistent calls run; Unity's event also runs listeners added at run time
            /// with AddListener, which this stub does not have.
            /// </summary>
            public void Invoke()
            {
                foreach (KeyValuePair<Object, string> call in m_calls.ToArray())
                {
                    try
                    {
                        call.Key.GetType().GetMethod(call.Value, BindingFlags.Instance | BindingFlags.Public).Invoke(call.Key, null);
                    }
                    catch (TargetInvocationException e)
                    {
                        Debug.LogException(e.InnerException);
                    }
                }
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}
