// Stand-in for the parts of Unity's UI components (UnityEngine.UI) that the scripts call.
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public virtual string text { get; set; } = string.Empty;
        public TextAnchor alignment { get; set; }
    }

    public class Button : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class InputField : MonoBehaviour
    {
        public string text { get; set; } = string.Empty;
    }

    public class Image : MonoBehaviour
    {
    }

    public class Slider : MonoBehaviour
    {
        public float value { get; set; }
    }
}
