// Stand-in for the engine's 2D layout helper (Layout2D): boxes (offset, size) fitted to an aspect
// ratio or shrunk by a border. In Quasar.Meshes because ControlsItem.cs does not import Quasar.GUI.
using System;
using Microsoft.Xna.Framework;

namespace Quasar.Meshes
{
    public static class Layout2D
    {
        public struct LayoutData
        {
            public Vector2 Offset;
            public Vector2 Size;

            public LayoutData(Vector2 offset, Vector2 size) { Offset = offset; Size = size; }

            /// <summary>The largest box of the given width/height ratio centred in this one.</summary>
            public void KeepAspectRatio(float aspect, out LayoutData result)
            {
                float w = Math.Min(Size.X, Size.Y * aspect);
                result = new LayoutData(Offset, new Vector2(w, w / aspect));
            }

            public void InsideBorderLayout(float border, out LayoutData result)
            {
                result = new LayoutData(Offset, Size - new Vector2(2 * border));
            }
        }
    }
}
