using System.Collections.Generic;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// Keeps inactive copies of a model under a parent and hands them out active.
    /// </summary>
    public class Pool
    {
        private bool m_canGrow;
        private Component m_model;
        private Transform m_parent;
        private List<Component> m_elements = new List<Component>();

        public Pool(bool canGrow, Component model, int count, Transform parent)
        {
            m_canGrow = canGrow;
            m_model = model;
            m_parent = parent;
            for (int i = 0; i < count; i++)
            {
                ReturnElement(Create());
            }
        }

        private Component Create()
        {
            Component element = Object.Instantiate(m_model, m_parent);
            m_elements.Add(element);
            return element;
        }

        /// <summary>
        /// An element that is not out; when all are out, a new one if the pool may grow, else null.
        /// </summary>
        public T GetElement<T>() where T : Component
        {
            foreach (Component element in m_elements)
            {
                if (element != null && !element.gameObject.activeSelf)
                {
                    element.gameObject.SetActive(true);
                    return element.GetComponent<T>();
                }
            }
            return m_canGrow ? Create().GetComponent<T>() : null;
        }

        public void ReturnElement(Component element)
        {
            element.gameObject.SetActive(false);
        }
    }
}
