/*
 * The shop screen: a GUI section that builds a titled layout holding a shop control with seven
 * upgrade items and a row of button instructions. Each item pairs a texture and translated title
 * and description texts with a ShopManager category. Cancelling from either the layout or the shop
 * control runs Back, which sets the game's next section id to 0. Each main loop pass also reports
 * the shop as the player's presence.
 */
using Quasar;
using Quasar.Global;
using Quasar.GUI;
using Quasar.GUI.Controls;
using Quasar.Language;
using Quasar.Textures;
using Quasar.GameUtils;
using Quasar.GameUtils.Game;
using Quasar.GameUtils.Player;
using Quasar.GameUtils.Sections;
using Quasar.GameUtils.Stats;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using AvatarNinja2.Template;
using AvatarNinja2.Template.Controls;
using AvatarNinja2.Logic.Mode.Arcade;

namespace AvatarNinja2.Sections
{
    internal class ShopSection : GUISection
    {
        // controls
        const string MainGroup = "MainGroup";
        ButtonInstructions instructions;
        AvatarNinja2.Template.Controls.Shop shop;

        /// <summary>
        /// Texts and textures are looked up by key while the section is constructed, so they must
        /// be loaded before it is created.
        /// </summary>
        public ShopSection()
            : base(ExtendedGameState.Shop, new Layout("", LanguageManager.Texts["SHOP_TITLE"], ExtendedGameTemplate.Template))
        {
            Layout.OnCancel += LayoutCancel;
            shop = new AvatarNinja2.Template.Controls.Shop(Layout);
            shop.OnCancel += ShopCancel;
            shop.OnChange += OnChange;

            // The same texture is passed for both image arguments of every item, and items go into
            // the shop in the order listed.
            shop.AddItem(TextureManager.Textures["ShopItems/ItemFocusLength"],
                         TextureManager.Textures["ShopItems/ItemFocusLength"],
                         "FOCUS_LENGTH".Translate(),
                         "FOCUS_LENGTH_DESCRIPTION".Translate(),
                         ShopManager.ShopCategory.FocusLength);
            shop.AddItem(TextureManager.Textures["ShopItems/ItemFocusRecovery"],
                         TextureManager.Textures["ShopItems/ItemFocusRecovery"],
                         "FOCUS_RECOVERY".Translate(),
                         "FOCUS_RECOVERY_DESCRIPTION".Translate(),
                         ShopManager.ShopCategory.FocusRecovery);
            shop.AddItem(TextureManager.Textures["ShopItems/ItemRythmLength"],
                         TextureManager.Textures["ShopItems/ItemRythmLength"],
                         "RYTHM_LENGTH".Translate(),
                         "RYTHM_LENGTH_DESCRIPTION".Translate(),
                         ShopManager.ShopCategory.RythmLength);
            shop.AddItem(TextureManager.Textures["ShopItems/ItemRythmRecovery"],
                         TextureManager.Textures["ShopItems/ItemRythmRecovery"],
                         "RYTHM_RECOVERY".Translate(),
                         "RYTHM_RECOVERY_DESCRIPTION".Translate(),
                         ShopManager.ShopCategory.RythmRecovery);
            shop.AddItem(TextureManager.Textures["ShopItems/ItemCombo"],
                         TextureManager.Textures["ShopItems/ItemCombo"],
                         "COMBO".Translate(),
                         "COMBO_DESCRIPTION".Translate(),
                         ShopManager.ShopCategory.Combo);
            shop.AddItem(TextureManager.Textures["ShopItems/ItemPowerUps"],
                         TextureManager.Textures["ShopItems/ItemPowerUps"],
                         "POWER_UPS".Translate(),
                         "POWER_UPS_DESCRIPTION".Translate(),
                         ShopManager.ShopCategory.PowerUpsEffect);
            shop.AddItem(TextureManager.Textures["ShopItems/ItemMagic"],
                         TextureManager.Textures["ShopItems/ItemMagic"],
                         "MAGIC".Translate(),
                         "MAGIC_DESCRIPTION".Translate(),
                         ShopManager.ShopCategory.MagicRecovery);

            // The shop is added to the layout before the instructions.
            Layout.AddControl(shop);

            instructions = new ButtonInstructions(Layout);
            instructions.AddInstructions(ButtonInstructions.InstructionsButtons.B, "BACK".Translate());
            OnChange();
            Layout.AddControl(instructions);
        }

        #region events

        void OnChange()
        {
        }

        /// <summary>
        /// ShopCancel handles a cancel raised by the shop control and LayoutCancel one raised by
        /// the layout; both call Back and return true.
        /// </summary>
        bool ShopCancel()
        {
            Back();
            return true;
        }

        public bool LayoutCancel(Layout layout, PlayerIndex whoPressed)
        {
            Back();
            return true;
        }

        #endregion

        #region miscelaneous

        /// <summary>
        /// Only records the next section id on the game object; no section change happens inside
        /// this method.
        /// </summary>
        void Back()
        {
            ((BaseGame)Engine.Game).NextGameSectionId = 0;
        }

        #endregion
               
        #region overrides

        public override void MainLoop()
        {
            // Presence is set again on every pass, before the base loop runs.
            Quasar.GameUtils.Player.Player.SetPresence(Quasar.GameUtils.Game.GamerPresenceMode.Shop);
            base.MainLoop();
        }

        #endregion
    }
}
