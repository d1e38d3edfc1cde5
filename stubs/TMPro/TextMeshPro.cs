// Stand-in for TextMesh Pro (TMPro): the 3D text component, holding just its text and colour.
using UnityEngine;

namespace TMPro
{
    public class TextMeshPro : MonoBehaviour
    {
        public string text { get; set; } = string.Empty;

        public Color color { get; set; } = Color.white;
    }
}
