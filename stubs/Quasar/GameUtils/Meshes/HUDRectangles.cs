// Stand-in for the engine's HUD panel meshes (Quasar.GameUtils.Meshes): keep their size, draw nothing.
using Microsoft.Xna.Framework;
using Quasar.Meshes;

namespace Quasar.GameUtils.Meshes
{
    public class HUDRectangle : Mesh
    {
        public HUDRectangle(Vector2 size) { Size = size; }
        public Vector2 Size { get; }
    }

    public class HUDDetailRectangle : Mesh
    {
        public HUDDetailRectangle(Vector2 size) { Size = size; }
        public HUDDetailRectangle(Layout2D.LayoutData layout) : this(layout.Size) { Offset = layout.Offset; }
        public Vector2 Size { get; }
        public Vector2 Offset { get; }
    }
}
