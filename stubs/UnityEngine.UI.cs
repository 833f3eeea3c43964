// Stand-in for Unity's UI module (UnityEngine.UI): the components as the scripts use them; it draws
// nothing.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Button : Component
    {
    }

    public class Image : Component
    {
        public Sprite sprite;
    }
}
