// Stand-in for the Unity engine (not to be had here): the UI components that the scripts use.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;

        public Color color;
    }

    public class Image : Behaviour
    {
        public Color color;
    }
}
