// Stand-in for Unity's UI packages (UGUI's Image, TextMesh Pro's text): no renderer, only values.
namespace UnityEngine.UI
{
    public class Image : Component
    {
        public float fillAmount = 1;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text = "";
    }
}
