/*
 * Shows the controls picture inside a bordered HUD panel. The panel's position and size come from
 * fractions of the pseudo back buffer, fitted to a 2.025 aspect ratio.
 */
namespace AvatarNinja2.Template.Controls
{
    using Microsoft.Xna.Framework;
    using Quasar;
    using Quasar.Elements.Cameras;
    using Quasar.GameUtils.Meshes;
    using Quasar.Global;
    using Quasar.Meshes;
    using Quasar.Textures;
    class ControlsItem : RenderItem
    {
        private Controls controls;

        public ControlsItem(Controls controls)
        {
            this.controls = controls;

            // The box sits 2.75% of the height off centre and spans 67% of the width and 70% of
            // the height. It is then shrunk to the aspect ratio.
            Layout2D.LayoutData layout = new Layout2D.LayoutData
                (
                    new Vector2(0, -0.0275f * Camera2D.PseudoBackBufferHeight), 
                    new Vector2(0.67f * Camera2D.PseudoBackBufferWidth, 0.7f * Camera2D.PseudoBackBufferHeight)
                );

            Layout2D.LayoutData aspectLayout;
            layout.KeepAspectRatio(2.025f, out aspectLayout);

            this.addMesh(new HUDDetailRectangle(aspectLayout));

            Layout2D.LayoutData imageLayout;
            // The picture is inset by 8 units, so the panel's border stays visible around it.
            aspectLayout.InsideBorderLayout(8f, out imageLayout);

            this.addMesh(new Sized2DRectangleMesh(imageLayout, TextureManager.Textures["GUI/Controls"]));
        }
    }
}
