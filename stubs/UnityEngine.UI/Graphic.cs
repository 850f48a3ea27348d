// Stand-in for UnityEngine.UI's graphics (Graphic, MaskableGraphic, Image, Text): they hold their values, nothing is drawn.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        // Kept as set: alpha is not clamped, so fades can run past 0 or 1 as their loops expect.
        public virtual Color color { get; set; } = Color.white;

        public RectTransform rectTransform => this.transform as RectTransform;
    }

    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1f;
    }

    public class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
    }
}
