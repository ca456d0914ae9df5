// Stand-in for the Unity engine's UI (UnityEngine.UI): the state of texts, images, sliders and
// toggles, which the scripts set and read and the host prints.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Image : Graphic
    {
        float fill = 1f;

        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
    }

    public class Slider : Behaviour
    {
        public float value { get; set; }
        public float maxValue { get; set; } = 1f;
    }

    public class Toggle : Behaviour
    {
        public bool isOn { get; set; }
    }
}
