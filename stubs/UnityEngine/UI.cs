// A plain stand-in for the Unity engine, which can't be had on these machines: the UI, text,
// trail and particle components hold their values, and the renderer is not rebuilt, so nothing
// is drawn.
namespace UnityEngine
{
    public class RectTransform : Transform
    {
    }

    public class TrailRenderer : Component
    {
        public bool emitting;
    }

    public class ParticleSystem : Component
    {
        public MainModule main = new MainModule();

        public class MainModule
        {
            public float duration = 5f;
        }
    }

    public static class Gizmos
    {
        public static Color color;

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }
}

namespace UnityEngine.UI
{
    public class Slider : Component
    {
        public float maxValue;
        public float value;
        public RectTransform fillRect;
    }

    public class Image : Component
    {
        public Color color;
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Component
    {
        public string text;
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
