// Stand-in for the physics library's factories (FarseerPhysics.Factories): make a body in a world, a polygon fixture on a body.
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;

namespace FarseerPhysics.Factories
{
    public static class BodyFactory
    {
        public static Body CreateBody(World world, Vector2 position)
        {
            return new Body(world) { Position = position };
        }
    }

    public static class FixtureFactory
    {
        // Density is not needed: there is no collision response.
        public static Fixture CreatePolygon(Vertices vertices, float density, Body body)
        {
            return new Fixture(body, new PolygonShape(vertices));
        }
    }
}
