/*
 * Destroys its own GameObject as soon as it wakes.
 */
using UnityEngine;

public class DestroyMe : MonoBehaviour
{
    private void Awake()
    {
        Destroy(gameObject);
    }
}
