// Stand-in for the engine's scenes (Quasar.Scene): a list of element trees updated each frame
// while enabled; the camera is kept, nothing is drawn.
using System.Collections.Generic;
using Quasar.Elements;

namespace Quasar
{
    public class Scene
    {
        internal readonly List<Element> Elements = new List<Element>();

        public bool Enabled { get; set; } = true;
        public Camera Camera { get; set; }

        public void Add(Element element) { if (element != null) Elements.Add(element); }
        public void addLight(Light light) { }

        /// <summary>Updates the element trees (DoUpdate down each tree) when enabled.</summary>
        public virtual void Update()
        {
            if (!Enabled) return;
            foreach (Element e in Elements.ToArray()) e.Update();
        }

        public virtual void Render() { }

        public virtual void Dispose()
        {
            foreach (Element e in Elements.ToArray()) e.Dispose();
            Elements.Clear();
        }
    }

    public partial class Element
    {
        /// <summary>True for a focused GUI control: the screen print marks its texts with "> ".</summary>
        internal virtual bool ScreenFocused { get { return false; } }
    }
}
