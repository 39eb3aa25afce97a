using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// One movement of a Pattern: a straight line from start to end, or a spline over its points,
/// over Duration seconds (shortened by the speed multiplier). Positions are in world space.
/// </summary>
public class PatternMovement : MonoBehaviour
{
    public enum TYPE
    {
        POSITION,
        SPLINE
    }

    [SerializeField]
    private TYPE m_type;
    [SerializeField]
    private float m_duration = 1;
    [SerializeField]
    private Vector3 m_start;
    [SerializeField]
    private Vector3 m_end;
    [Tooltip("Spline only: the control points, first and last included")]
    [SerializeField]
    private Vector3[] m_points = new Vector3[0];

    public float Duration
    {
        get { return m_duration; }
    }

    public TYPE GetPatternType()
    {
        return m_type;
    }

    public Vector3 GetStart()
    {
        return GetPoint(0);
    }

    public Vector3 GetEnd()
    {
        return GetPoint(1);
    }

    /// <summary>
    /// The place at t from 0 to 1; a spline is a Bezier curve over its points.
    /// </summary>
    public Vector3 GetPoint(float t)
    {
        if (m_type == TYPE.POSITION)
        {
            return Vector3.Lerp(m_start, m_end, t);
        }
        Vector3[] points = (Vector3[])m_points.Clone();
        for (int n = points.Length - 1; n > 0; n--)
        {
            for (int i = 0; i < n; i++)
            {
                points[i] = Vector3.Lerp(points[i], points[i + 1], t);
            }
        }
        return points[0];
    }

    /// <summary>
    /// Starts timeOffset seconds into the movement; onFinished gets the time run past its end.
    /// </summary>
    public void Play(Action<float> onFinished, float timeOffset, float speedMultiplier)
    {
        StartCoroutine(Move(false, onFinished, timeOffset, speedMultiplier));
    }

    public void PlayBackwards(Action<float> onFinished, float timeOffset, float speedMultiplier)
    {
        StartCoroutine(Move(true, onFinished, timeOffset, speedMultiplier));
    }

    private IEnumerator Move(bool backwards, Action<float> onFinished, float time, float speedMultiplier)
    {
        while (time < m_duration)
        {
            float t = time / m_duration;
            transform.position = GetPoint(backwards ? 1 - t : t);
            yield return null;
            time += Time.deltaTime * speedMultiplier;
        }
        transform.position = GetPoint(backwards ? 0 : 1);
        onFinished(time - m_duration);
    }
}
