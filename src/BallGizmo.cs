/*
 * Draws a sphere of radius 1 in the chosen color at this object's position.
 */
using UnityEngine;

public class BallGizmo : MonoBehaviour
{
	public Color m_color;

	void OnDrawGizmos()
    {
		Gizmos.color = m_color;
		Gizmos.DrawSphere(transform.position, 1);
    } 
}
