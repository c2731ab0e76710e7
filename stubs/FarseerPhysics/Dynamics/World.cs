// Stand-in for the physics library's world, bodies and fixtures (FarseerPhysics.Dynamics): moves bodies by their
// velocity and raises OnCollision when two fixtures' boxes begin to overlap; no collision response.
using System;
using System.Collections.Generic;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Dynamics.Contacts;
using Microsoft.Xna.Framework;

namespace FarseerPhysics.Dynamics
{
    public enum BodyType { Static, Dynamic }

    /// <summary>Return value is kept for the caller's sake; with no collision response it changes nothing.</summary>
    public delegate bool OnCollisionEventHandler(Fixture fixtureA, Fixture fixtureB, Contact contact);

    public class World
    {
        internal readonly List<Body> Bodies = new List<Body>();
        // Pairs (lower id first) whose boxes overlapped at the end of the last step.
        HashSet<(Fixture, Fixture)> touching = new HashSet<(Fixture, Fixture)>();
        internal int NextFixtureId;

        readonly Vector2 gravity;

        public World(Vector2 gravity) { this.gravity = gravity; }

        public void Step(float dt)
        {
            foreach (Body b in Bodies)
            {
                if (!b.Enabled || b.BodyType != BodyType.Dynamic) continue;
                if (!b.IgnoreGravity) b.LinearVelocity += gravity * dt;
                if (b.LinearDamping > 0) b.LinearVelocity *= 1f / (1f + dt * b.LinearDamping);
                b.Position += b.LinearVelocity * dt;
            }

            // Snapshot: handlers may disable, dispose or create bodies.
            var fixtures = new List<Fixture>();
            foreach (Body b in Bodies)
                if (b.Enabled) fixtures.AddRange(b.Fixtures);
            var boxes = new (Vector2 min, Vector2 max)[fixtures.Count];
            for (int i = 0; i < fixtures.Count; i++) boxes[i] = fixtures[i].Box();

            var now = new HashSet<(Fixture, Fixture)>();
            for (int i = 0; i < fixtures.Count; i++)
                for (int j = i + 1; j < fixtures.Count; j++)
                {
                    Fixture a = fixtures[i], c = fixtures[j];
                    // Two non-moving bodies never touch, as in the real library.
                    if (a.Body == c.Body || (a.Body.BodyType != BodyType.Dynamic && c.Body.BodyType != BodyType.Dynamic)) continue;
                    if (!a.TakesPart || !c.TakesPart) continue;
                    var (amin, amax) = boxes[i];
                    var (cmin, cmax) = boxes[j];
                    // Overlap is tested on axis-aligned boxes around the vertices rather than on
                    // the polygons themselves as Farseer does. Box corners can therefore trigger a
                    // collision the real shapes would not.
                    if (amin.X >= cmax.X || cmin.X >= amax.X || amin.Y >= cmax.Y || cmin.Y >= amax.Y) continue;
                    var key = a.Id < c.Id ? (a, c) : (c, a);
                    now.Add(key);
                    if (touching.Contains(key)) continue;
                    var contact = new Contact();
                    a.OnCollision?.Invoke(a, c, contact);
                    c.OnCollision?.Invoke(c, a, contact);
                }
            touching = now;
        }

        /// <summary>
        /// This is empty here. In Farseer, World.ClearForces zeroes the force and torque each body
        /// has accumulated, which this stub never keeps.
        /// </summary>
        public void ClearForces() { }
    }

    public class Body : IDisposable
    {
        internal readonly World World;
        internal readonly List<Fixture> Fixtures = new List<Fixture>();
        internal bool Disposed;

        internal Body(World world)
        {
            World = world;
            world.Bodies.Add(this);
        }

        public Vector2 Position { get; set; }
        public Vector2 LinearVelocity { get; set; }
        /// <summary>
        /// Rotation and AngularVelocity are only stored: Step never turns a body, unlike Farseer,
        /// which integrates angular velocity.
        /// </summary>
        public float Rotation { get; set; }
        public float AngularVelocity { get; set; }
        public BodyType BodyType { get; set; } = BodyType.Static;
        public bool FixedRotation { get; set; }
        public bool SleepingAllowed { get; set; }
        public float LinearDamping { get; set; }
        public bool IgnoreGravity { get; set; }
        public bool Enabled { get; set; } = true;

        public void Dispose()
        {
            Disposed = true;
            World.Bodies.Remove(this);
        }
    }

    public class Fixture : IDisposable
    {
        internal readonly Body Body;
        internal readonly int Id;
        bool disposed;

        internal Fixture(Body body, PolygonShape shape)
        {
            Body = body;
            Shape = shape;
            Id = body.World.NextFixtureId++;
            body.Fixtures.Add(this);
        }

        public PolygonShape Shape { get; }
        public object UserData { get; set; }
        public bool IsSensor { get; set; }
        public OnCollisionEventHandler OnCollision;

        internal bool TakesPart => !disposed && !Body.Disposed && Body.Enabled;

        // Box of the current vertices placed at the body's position (rotation ignored).
        internal (Vector2, Vector2) Box()
        {
            Vector2 min = new Vector2(float.MaxValue), max = new Vector2(float.MinValue);
            foreach (Vector2 v in Shape.Vertices)
            {
                min = Vector2.Min(min, v);
                max = Vector2.Max(max, v);
            }
            return (min + Body.Position, max + Body.Position);
        }

        public void Dispose()
        {
            disposed = true;
            Body.Fixtures.Remove(this);
        }
    }
}
