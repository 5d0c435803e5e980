// Stand-ins for Unity's UI Text and TextMesh Pro's text: nothing is drawn, the text is kept to be read.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text = "";
    }
}
