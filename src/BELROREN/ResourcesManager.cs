/*
 * Holds named long-valued resources, persisted through PlayerPrefsExtension under "Resource_" plus
 * the id. A resource must be registered first, which loads its saved value, or 0 if none. Add,
 * OverrideValue and a successful Purchase each write the new value to prefs and to memory, then
 * raise ResourceValueChanged so listeners can refresh.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace BELROREN{
public class ResourcesManager : MonoBehaviour{
    
    public static Action<string, long> ResourceValueChanged;

    public const string PREFS_RESOURCE = "Resource_";

    static private ResourcesManager s_instance;

    [SerializeField]
    private Dictionary<string, long> m_resourcesValues = new Dictionary<string, long>();

    static public void SendResourceValueChanged(string resource, long newValue)
    {
        if (ResourceValueChanged != null)
        {
            ResourceValueChanged(resource, newValue);
        }
    }

    static public ResourcesManager Instance
    {
        get
        {
            return s_instance;
        }
    }

    public void RegisterResource(string resourceId)
    {
        long savedValue = PlayerPrefsExtension.GetLong(PREFS_RESOURCE+resourceId, 0);

        // Dictionary.Add throws if the same id is registered twice.
        m_resourcesValues.Add(resourceId, savedValue);

        SendResourceValueChanged(resourceId, savedValue);
    }

    public long GetResource(string resourceId)
    {
        // An unregistered id throws KeyNotFoundException here, and likewise in Add, Purchase and
        // CanAfford.
        return m_resourcesValues[resourceId];
    }

    /// <summary>
    /// The first instance becomes the singleton; later copies destroy their GameObject.
    /// </summary>
    private void Awake()
    {
        if (s_instance == null)
        {
            s_instance = this;
        }else
        {
            Destroy(gameObject);
        }
    }

    public void Add(string resourceId, long value)
    {
        long v = m_resourcesValues[resourceId];
        v += value;
        
        PlayerPrefsExtension.SetLong(PREFS_RESOURCE + resourceId, v);
        m_resourcesValues[resourceId] = v;

        SendResourceValueChanged(resourceId, v);
    }

    public void OverrideValue(string resourceId, long newValue)
    {
        PlayerPrefsExtension.SetLong(PREFS_RESOURCE + resourceId, newValue);
        m_resourcesValues[resourceId] = newValue;

        SendResourceValueChanged(resourceId, newValue);
    }

    public bool Purchase(string resourceId, long cost)
    {
        long v = m_resourcesValues[resourceId];
        long newValue = v;
        // Spending the whole balance is allowed: 50 with cost 50 leaves 0. Otherwise nothing
        // changes and no event fires.
        if (v >= cost)
        {
            newValue -= cost;
            PlayerPrefsExtension.SetLong(PREFS_RESOURCE + resourceId, newValue);
            m_resourcesValues[resourceId] = newValue;

            SendResourceValueChanged(resourceId, newValue);
            return true;
        }
        return false;
    }

    public bool CanAfford(string resourceId, long cost)
    {
        long v = m_resourcesValues[resourceId];
        return v >= cost;        
    }

}
}
