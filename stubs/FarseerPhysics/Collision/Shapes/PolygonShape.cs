// Stand-in for the physics library's polygon shape (FarseerPhysics.Collision.Shapes.PolygonShape): the vertex list the game rewrites in place.
using FarseerPhysics.Common;

namespace FarseerPhysics.Collision.Shapes
{
    public class PolygonShape
    {
        internal PolygonShape(Vertices vertices) { Vertices = vertices; }

        public Vertices Vertices { get; }
    }
}
