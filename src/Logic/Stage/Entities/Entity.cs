/*
 * Physics-backed game object on a Stage: the constructor builds a Farseer body and box fixture in
 * the stage's world, and most properties read straight from that body. Subclasses can replace
 * InitPhysics to shape the body differently and can override Update as a per-frame hook. Dispose
 * releases the body and fixture, and after that the body-backed properties can no longer be read.
 */
using System;
using Microsoft.Xna.Framework;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;
using FarseerPhysics.Common;
using AvatarNinja2.Config;
using Quasar.GameUtils.Game;
using Quasar.Global;

namespace AvatarNinja2.Logic.Stage.Entities
{
    class Entity : IDisposable
    {
        protected Body entityBody;
        protected Fixture entityFixture;
        Stage stage;
        protected Vector2 size;

        public Entity(Stage stage, Vector2 size)
        {
            this.stage = stage;
            // InitPhysics is virtual and runs from this constructor, so a subclass override runs
            // before the subclass constructor body does.
            InitPhysics(stage.World, size);
        }

        virtual protected void InitPhysics(World world, Vector2 size)
        {
            // Rotation is locked and sleeping, damping and gravity are off, so the body keeps
            // whatever velocity it is given until code changes it.
            entityBody = BodyFactory.CreateBody(world, Vector2.Zero);
            entityBody.FixedRotation = true;
            entityBody.BodyType = BodyType.Dynamic;
            entityBody.SleepingAllowed = false;
            entityBody.LinearDamping = 0f;
            entityBody.IgnoreGravity = true;
            Vertices vertices = new Vertices(4);
            // Box centred on the body: for size (2, 1) the corners are (-1, 0.5), (-1, -0.5), (1,
            // -0.5) and (1, 0.5).
            vertices.Add(new Vector2(-size.X * 0.5f, size.Y * 0.5f));
            vertices.Add(new Vector2(-size.X * 0.5f, -size.Y * 0.5f));
            vertices.Add(new Vector2(size.X * 0.5f, -size.Y * 0.5f));
            vertices.Add(new Vector2(size.X * 0.5f, size.Y * 0.5f));
            entityFixture = FixtureFactory.CreatePolygon(vertices, 1f, entityBody);
            // Lets collision code map a fixture back to its Entity.
            entityFixture.UserData = this;
            entityFixture.IsSensor = false;
            // size is stored here and not in the constructor, so an override of InitPhysics has to
            // set it itself.
            this.size = size;
        }

        public Body Body
        {
            get
            {
                return entityBody;
            }
        }

        public Fixture Fixture
        {
            get
            {
                return entityFixture;
            }
        }

        public bool Enabled
        {
            get
            {
                return entityBody.Enabled;
            }
        }

        public Stage Stage
        {
            get
            {
                return stage;
            }
        }

        public Vector2 Speed
        {
            get
            {
                return entityBody.LinearVelocity;
            }
        }

        public bool Moving
        {
            get
            {
                return !Quasar.Global.GameMath.ZeroLength(entityBody.LinearVelocity);
            }
        }

        public Vector2 Size
        {
            get
            {
                return size;
            }
        }

        public Vector2 Position
        {
            get
            {
                return entityBody.Position;
            }
        }

        public void SetPosition(Vector2 position)
        {
            entityBody.Position = position;
        }

        public Vector3 WorldPosition
        {
            get
            {
                return stage.WorldPosition(Position);
            }
        }

        virtual public void Dispose()
        {
            if (entityBody != null)
            {
                entityBody.Dispose();
            }
            // Both fields are nulled, so a second Dispose call does nothing.
            entityBody = null;
            if (entityFixture != null)
            {
                entityFixture.Dispose();
            }
            entityFixture = null;

        }

        virtual public void Update()
        {

        }
    }
}
