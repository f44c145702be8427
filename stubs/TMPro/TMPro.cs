// Stand-in for TMPro (TextMesh Pro): text components that only hold their text and colour.
using UnityEngine;

namespace TMPro
{
    public abstract class TMP_Text : MonoBehaviour
    {
        [SerializeField] string m_text = string.Empty;
        [SerializeField] Color m_color = Color.white;

        public string text { get => m_text; set => m_text = value ?? string.Empty; }
        public Color color { get => m_color; set => m_color = value; }
    }

    // World-space text (MeshRenderer in the engine).
    public class TextMeshPro : TMP_Text { }

    // UI text on a Canvas.
    public class TextMeshProUGUI : TMP_Text { }
}
