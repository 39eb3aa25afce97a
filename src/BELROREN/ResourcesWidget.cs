/*
 * Shows one resource's value as prefix, thousands-grouped number and suffix, listening to
 * ResourcesManager.ResourceValueChanged for its own resource id. Changes are animated: the
 * displayed value chases the real one by a quarter of the gap each frame.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BELROREN{
public class ResourcesWidget : MonoBehaviour {
	
    [SerializeField]
    private Text m_currentValue;

    [SerializeField]
    private string m_resource, m_resourceSuffix, m_resourcePrefix;

    private ulong m_moneyToAdd;

    private long m_value;
    private long m_followValue;

    private void Awake()
    {
        ResourcesManager.ResourceValueChanged += HandleResourceChanged;
    }

    void Start()
    {
        SetText();
    }

    void OnDestroy()
    {
        ResourcesManager.ResourceValueChanged -= HandleResourceChanged;
    }

    private void SetText()
    {
        SetValue(m_value, false);
    }

    private void HandleResourceChanged(string resource, long newAmmount)
    {
        if (resource == m_resource)
        {
            SetValue(newAmmount);
        }
    }

    /// <summary>
    /// Animating to a new value restarts the count from the previous target; without animation the
    /// text jumps straight to the value.
    /// </summary>
    public void SetValue(long newValue, bool animate = true)
    {
        if (animate)
        {
            if (newValue != m_value)
            {
                m_followValue = m_value;
            }
        }else
        {
            m_followValue = newValue;
        }

        m_value = newValue;
        m_currentValue.text = m_resourcePrefix + string.Format("{0:n0}", m_followValue) + m_resourceSuffix;
    }

    protected void Update()
    {
        if (m_followValue != m_value)
        {
            long dif = m_value - m_followValue;
            // Integer division shrinks the step as the gap closes, e.g. 0 to 100 goes +25, +18,
            // +14. Once the gap is under 4 the step becomes plus or minus 1, so the count still
            // lands exactly.
            long add = dif / 4;

            if (add == 0)
            {
                add = (int)Mathf.Sign(dif);
            }

            m_followValue += add;

            m_currentValue.text = m_resourcePrefix + string.Format("{0:n0}", m_followValue) + m_resourceSuffix ;
        }
    }

}
}
