// Stand-in for the physics library's vertex list (FarseerPhysics.Common.Vertices): a list of points.
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace FarseerPhysics.Common
{
    public class Vertices : List<Vector2>
    {
        public Vertices(int capacity) : base(capacity) { }
    }
}
