using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;
using Microsoft.Xna.Framework;

namespace AvatarNinja2.Logic.Stage.Entities
{
    class ReusableEntity : Entity
    {
        private bool released;

        /// <summary>
        /// Indica si el objeto está liberado. Si no lo está, debe ser liberado
        /// cuando la escena ha acabado o se obvolverá a utilizar, lo que producirá errores.
        /// </summary>
        public bool Released { get { return released; } }

        public ReusableEntity(Stage stage, Vector2 size)
            : base(stage, size)
        {
            released = true;
            Body.Enabled = false;
        }

        /// <summary>
        /// Claims a pooled entity: it is moved and resized before the body is re-enabled, so it
        /// never collides at its old place or size.
        /// </summary>
        protected void Init(Vector2 position, Vector2 size)
        {
            SetPosition(position);
            Resize(size);
            Body.Enabled = true;
            released = false;
        }

        /// <summary>
        /// Rewrites the four vertices of the existing box in place, centred on the body, so a
        /// reused fixture need not be recreated. Assumes the fixture is a four-vertex polygon.
        /// </summary>
        private void Resize(Vector2 size)
        {
            Vector2 half = size * 0.5f;
            ((PolygonShape)Fixture.Shape).Vertices[0] = new Vector2(-half.X, -half.Y);
            ((PolygonShape)Fixture.Shape).Vertices[1] = new Vector2(half.X, -half.Y);
            ((PolygonShape)Fixture.Shape).Vertices[2] = new Vector2(half.X, half.Y);
            ((PolygonShape)Fixture.Shape).Vertices[3] = new Vector2(-half.X, half.Y);
            // Keeps the stored size in step with the physics shape.
            this.size = size;
        }

        /// <summary>
        /// Libera la entidad
        /// </summary>
        public virtual void Release()
        {
            this.entityBody.Enabled = false;
            this.released = true;
        }

        /// <summary>
        /// Quita la entidad del mundo y la libera.
        /// </summary>
        public override void Dispose()
        {
            // Releases first so a disposed entity never remains enabled or counted as in use.
            if (!this.Released)
                this.Release();
            base.Dispose();
        }
    }
}
