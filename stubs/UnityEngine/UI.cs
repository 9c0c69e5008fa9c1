// Stand-in for Unity's UI components (UnityEngine.UI): the values the Host's screen shows.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Slider : Behaviour
    {
        float current;
        float max = 1;
        /// <summary>
        /// Setting this doesn't clamp value again here, whereas Unity's Slider does.
        /// </summary>
        public float minValue = 0;
        public float maxValue { get { return max; } set { max = value; this.value = current; } }
        public float value { get { return current; } set { current = Mathf.Clamp(value, minValue, maxValue); } }
    }

    public class Image : Behaviour
    {
        float fill = 1;
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
    }

    public class RawImage : Behaviour
    {
        public Texture texture;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }
}
