// A plain stand-in for Unity's TextMeshPro, not TextMeshPro itself: only the members that src/
// and example/ call. Nothing is laid out or drawn.
using UnityEngine;

namespace TMPro
{
    public enum HorizontalAlignmentOptions
    {
        Center
    }

    public enum VerticalAlignmentOptions
    {
        Middle
    }

    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        public string text = "";
        public float fontSize;
        public HorizontalAlignmentOptions horizontalAlignment;
        public VerticalAlignmentOptions verticalAlignment;
        public bool enableWordWrapping;
    }

    public class TMP_InputField : MonoBehaviour
    {
        public string text = "";
    }
}
