/*
 * Draws blob shadows on the ground for every live stage entity through one instanced mesh. Each
 * update clears the instance list and then adds one scaled, translated instance for each
 * unreleased hazard, bonus and power-up, plus one for the player. After that it pushes the data to
 * the mesh. Shadows follow only each entity's X position and width.
 */
using Quasar;
using AvatarNinja2.Logic.Stage;
using Quasar.Meshes;
using Quasar.Global;
using Microsoft.Xna.Framework;
using Quasar.Shaders;
using AvatarNinja2.Logic.Stage.Entities;

namespace AvatarNinja2.Items.Game
{
    class ShadowsItem : RenderItem
    {
        private Stage stage;
        private InstancedMesh shadowMesh;

        public ShadowsItem(Stage stage)
            : base()
        {
            this.stage = stage;

            shadowMesh = new InstancedMesh("blobShadow");
            shadowMesh.Shader = ShaderManager.Shaders["Shadow"];
            shadowMesh.FirstMaterial.SetForcedAlpha(true);

            addMesh(shadowMesh);
        }

        protected override void DoUpdate()
        {
            // Starts from an empty list, so released or removed entities leave no stale shadows
            // behind.
            shadowMesh.ClearInstances();

            foreach (Hazard h in stage.Hazards)
            {
                // A shadow is 95% as wide as the entity, on both the X and Z axes. It is placed at
                // the entity's X with Y and Z at 0, so it stays on the ground whatever the
                // entity's height.
                if (!h.Released)
                    shadowMesh.AddInstance(Matrix.CreateScale(h.Size.X * 0.95f, 1f, h.Size.X * 0.95f) * Matrix.CreateTranslation(new Vector3(h.Position.X, 0, 0)), true);
            }

            foreach (Bonus b in stage.Bonuses)
            {
                if (!b.Released)
                    shadowMesh.AddInstance(Matrix.CreateScale(b.Size.X * 0.95f, 1f, b.Size.X * 0.95f) * Matrix.CreateTranslation(new Vector3(b.Position.X, 0, 0)), true);
            }

            foreach (PowerUp pu in stage.PowerUps)
            {
                if (!pu.Released)
                    shadowMesh.AddInstance(Matrix.CreateScale(pu.Size.X * 0.95f, 1, pu.Size.X * 0.95f) * Matrix.CreateTranslation(new Vector3(pu.Position.X, 0, 0)), true);
            }

            AvatarNinja2.Logic.Stage.Entities.Player player = stage.Player;
            // The player is added even without a Released check, and its shadow is 5% wider than
            // its width rather than 5% narrower.
            shadowMesh.AddInstance(Matrix.CreateScale(player.Size.X * 1.05f, 1, player.Size.X * 1.05f) * Matrix.CreateTranslation(new Vector3(player.Position.X, 0, 0)), true);

            // Called after all instances are added so that the mesh draws this frame's set.
            shadowMesh.UpdateData();

            base.DoUpdate();
        }
    }
}
