// Stand-in for TextMesh Pro: a 3D text that only keeps its string; nothing is drawn.
using UnityEngine;

namespace TMPro
{
    public class TextMeshPro : MonoBehaviour
    {
        public string text = string.Empty;
    }
}
