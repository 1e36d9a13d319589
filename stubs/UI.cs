// Stand-in for Unity's UI (UnityEngine.UI): an Image's sprite and colour and a Text's text, kept
// for the host to read; nothing is drawn.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Text : Component
    {
        public string text;
    }
}
