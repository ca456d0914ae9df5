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
        public float fillAmount { get; set; } = 1f;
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
