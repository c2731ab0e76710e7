/*
 * Splats a translated level-up text followed by the stage's current hazard level whenever the
 * stage raises OnLevelPassed. The constructor builds the splat as a child and subscribes to the
 * stage's event, and Dispose removes that handler before disposing the children.
 */
using Microsoft.Xna.Framework;
using Quasar;
using Quasar.Global;
using Quasar.Textures;
using Quasar.GameUtils.Items;
using AvatarNinja2.Logic.Stage;
using Quasar.GameUtils.Template;
using Quasar.Language;

namespace AvatarNinja2.Items.Game.HUD
{
    /// <summary>
    /// Splats the new level for a second each time the stage passes a level.
    /// </summary>
    class LevelUpItem : RenderItem
    {
        private Stage stage;
        private SplatItem splatItem;

        public LevelUpItem(Stage stage)
            : base()
        {
            splatItem = new SplatItem(new Vector2(512, 128), GameTemplate.TitleFont, TextureManager.Textures["HUD/Menu_SelectedItem"]);
            splatItem.Duration = 1000;
            splatItem.Transform.Translation = new Vector3(0, 150, 0);
            addChild(splatItem);

            // While subscribed, the stage keeps a reference to this item, so Dispose must
            // unsubscribe.
            stage.OnLevelPassed += OnLevelPassed;
            this.stage = stage;
        }

        private void OnLevelPassed(Stage stage)
        {
            // The level comes from the stage passed to the handler, not from the field.
            splatItem.Text = LanguageExtender.Translate("LEVEL_UP") + " " + GameMath.UIntToString(stage.HazardsManager.CurrentLevel);
            splatItem.DoSplat();
        }

        public override void Dispose()
        {
            // Clearing the field after unsubscribing makes a second Dispose skip the unsubscribe.
            if (stage != null)
            {
                stage.OnLevelPassed -= OnLevelPassed;
                stage = null;
            }

            base.Dispose();
        }
    }
}
