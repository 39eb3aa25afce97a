/*
 * Shows this spawn point in the editor as a red sphere of radius 1.
 */
using UnityEngine;

public class CarGenerationPoint : MonoBehaviour
{
    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawSphere(transform.position, 1);
    }
}
