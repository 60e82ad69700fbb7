// Stand-in for the Unity engine's UI slider.
namespace UnityEngine.UI
{
    public class Slider : Component
    {
        public float minValue = 0f;
        public float maxValue = 1f;
        float current;

        // Clamped to minValue..maxValue, as the engine's slider is.
        public float value
        {
            get => current;
            set => current = Mathf.Clamp(value, minValue, maxValue);
        }
    }
}
