/*
 * On Start, draws a line for each PatternMovement on this object whose type is POSITION or SPLINE.
 * POSITION movements get a two-point line from start to end. SPLINE movements get a polyline
 * sampled along the curve. Each line lives on a child object, either instantiated from the prefab
 * when one is set or built fresh with a new LineRenderer. Lines are built once and are not updated
 * afterwards.
 */
using System.Collections.Generic;
using UnityEngine;

//Draws a line renderer for PatternMovements that are either vectors or curves
[RequireComponent(typeof(PatternMovement))]
public class PatternDrawer : MonoBehaviour {

    [Tooltip("Add a gameobject with a line render. If no gameobject is used, this calss will create one")]
    [SerializeField]
    private GameObject m_lineRenderPrefab;
    [SerializeField]
    private Material m_lineMat;
    [SerializeField]
    private AnimationCurve m_lineCurve;

    [Header("Spline Only")]
    [Range(2,1000)]
    [SerializeField]
    private float m_accuracy = 100;//How many segments are in a spline

	void Start ()
    {        
        // Every PatternMovement on this object is checked, so one drawer produces one line per
        // qualifying movement.
        PatternMovement[] patterns = GetComponents<PatternMovement>();

        foreach (PatternMovement p in patterns) {

            if (p.GetPatternType() == PatternMovement.TYPE.POSITION || p.GetPatternType() == PatternMovement.TYPE.SPLINE)
            {
                GameObject lineGo = null;
                // The material and width curve below are applied only to freshly built lines. A
                // prefab instance keeps its own renderer settings.
                if (m_lineRenderPrefab != null)
                {
                    lineGo = Instantiate(m_lineRenderPrefab, transform);
                    LineRenderer line = lineGo.GetComponent<LineRenderer>();
                    if (line)
                    {
                        if (p.GetPatternType() == PatternMovement.TYPE.SPLINE)
                        {
                            AddPointsSpline(p, line);
                        }
                        else
                        {
                            line.positionCount = 2;
                            line.SetPosition(0, p.GetStart());
                            line.SetPosition(1, p.GetEnd());
                        }
                    }
                }
                // This branch runs only when no prefab is set. If the prefab has no LineRenderer,
                // its instance is still kept and nothing is drawn for that movement.
                if (lineGo == null)
                {                   
                    lineGo = new GameObject("LineRender");
                    lineGo.transform.parent = transform;
                    LineRenderer line = lineGo.AddComponent<LineRenderer>();

                    if (p.GetPatternType() == PatternMovement.TYPE.SPLINE)
                    {
                        AddPointsSpline(p, line);
                    }
                    else
                    {
                        line.positionCount = 2;
                        line.SetPosition(0, p.GetStart());
                        line.SetPosition(1, p.GetEnd());
                    }

                    if (m_lineMat)
                        line.material = m_lineMat;
                    line.widthCurve = m_lineCurve;
                }
            }
        }
    }

    private void AddPointsSpline(PatternMovement pat, LineRenderer lr)
    {
        List<Vector3> points = new List<Vector3>();
        // With m_accuracy 100, step is 0.01 and the loop samples 101 points from 0 toward 1,
        // giving 100 segments.
        float step = 1 / m_accuracy;
        float current = 0;
        for (int i = 0; i <= m_accuracy; i++) {
            points.Add(pat.GetPoint(current));
            current += step;
        }
        lr.positionCount = points.Count;
        lr.SetPositions(points.ToArray());
    }
}
