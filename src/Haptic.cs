using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// How to use (example, triggering a haptic of type LIGHT, which is the name of the haptic effect I declare in the enum) Haptic.Trigger(Haptic.Type.LIGHT);
/// </summary>
public static class Haptic
{

    public enum Type { SELECTION, LIGHT, MEDIUM, HEAVU, NOTIFICATION, SUCCESS, WARNING, FAIL }

    private static Dictionary<Type, HapticFeedback> s_haptics = new Dictionary<Type, HapticFeedback>();
    private static bool s_supported = false;
    private static bool s_enabled = true;

    private static bool s_supportCheckDone = false;

    private static void SupportCheck()
    {
        // Detection runs at most once, and the result is cached in s_supported.
        if (!s_supported && !s_supportCheckDone)
        {
            s_supported = DeviceSupportsHaptic();
            s_supportCheckDone = true;
        }
    }

    public static bool Enabled
    {
        // Reads false whenever s_supported is false, whatever value was set.
        get { return s_supported && s_enabled; }
        set { s_enabled = value; }
    }

    /// <summary>
    /// Fires the feedback for the type, made on first use, only when haptics are supported and
    /// enabled.
    /// </summary>
    public static void Trigger(Type type)
    {
        SupportCheck();
        if (Enabled)
        {
            HapticFeedback feedback;
            if (!s_haptics.TryGetValue(type, out feedback))
            {
                feedback = new HapticFeedback((int)type);
                s_haptics.Add(type, feedback);
            }
            feedback.Trigger();
        }
    }

    /// <summary>
    /// There is no haptic device without the native plug-in, so this answers false.
    /// </summary>
    public static bool DeviceSupportsHaptic()
    {
        return false;
    }

}

/// <summary>
/// Wraps a feedback generator identified by an id. The constructor creates the generator and
/// prepares it before first use.
/// </summary>
public class HapticFeedback
{

    protected int m_id;

    public HapticFeedback(int id)
    {
        m_id = id;
        _instantiateFeedbackGenerator(m_id);
        _prepareFeedbackGenerator(m_id);
    }

    private static void _instantiateFeedbackGenerator(int id)
    {

    }

    private static void _prepareFeedbackGenerator(int id)
    {

    }

    private static void _triggerFeedbackGenerator(int id)
    {

    }

    private static void _releaseFeedbackGenerator(int id)
    {

    }

    public void Trigger()
    {
        Debug.Log("TRIGGER!");
        _triggerFeedbackGenerator(m_id);
        // The generator is prepared again after firing, so it is ready for the next Trigger.
        _prepareFeedbackGenerator(m_id);
    }
}
