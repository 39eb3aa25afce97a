/*
 * An empty component, marked so Unity also runs it in edit mode.
 */
using UnityEngine;

namespace BELROREN
{
    [ExecuteInEditMode]
    public class MatchBoxCollider : MonoBehaviour
    {
    }
}
