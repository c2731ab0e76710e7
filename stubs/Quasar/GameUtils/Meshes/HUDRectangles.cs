// Stand-in for the engine's HUD panel meshes (Quasar.GameUtils.Meshes): draw nothing.
using Microsoft.Xna.Framework;
using Quasar.Meshes;

namespace Quasar.GameUtils.Meshes
{
    public class HUDRectangle : Mesh
    {
        public HUDRectangle(Vector2 size) { }
    }

    public class HUDDetailRectangle : Mesh
    {
        public HUDDetailRectangle(Vector2 size) { }
        public HUDDetailRectangle(Layout2D.LayoutData layout) { }
    }
}
