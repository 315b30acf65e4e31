// Stand-in for TextMeshPro (TMPro): a text component, without drawing.
using UnityEngine;

namespace TMPro
{
    public class TextMeshPro : MonoBehaviour
    {
        public string text = "";
    }
}
