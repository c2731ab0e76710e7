/*
 * Main menu screen: it lists Play, Shop, Extras, an Unlock button in trial mode only, and Exit,
 * and routes each choice by setting the game's next section. The player who pressed a button
 * becomes the active input index before the switch. Play first builds a solo config and starts the
 * game so the Loading section has something to load. Cancel and Exit both ask for confirmation
 * before finishing the game, and each frame the Unlock button is removed once the game leaves
 * trial mode.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Quasar;
using Quasar.GameUtils;
using Quasar.GameUtils.Game;
using Quasar.GameUtils.Logic.Mode;
using Quasar.GameUtils.Sections;
using Quasar.GameUtils.Template;
using Quasar.GameUtils.XBLIG;
using Quasar.GUI;
using Quasar.GUI.Controls;
using Quasar.GUI.Controls.GroupControls;
using Quasar.Global;
using Quasar.Input;
using Quasar.Language;
using Quasar.Scenes;
using AvatarNinja2.Config;
using AvatarNinja2.Logic.Mode.Arcade.Solo;
using AvatarNinja2.Template;

namespace AvatarNinja2.Sections
{
    class MainMenuSection : GUISection
    {
        /// <summary>
        /// Path made of the group id and the id given to the Unlock button.
        /// </summary>
        private const string UnlockButton = "MainMenuGroup/Unlock";
        /// <summary>
        /// True when there is no Unlock button to remove; set to false only when one is added.
        /// </summary>
        bool purchaseButtonRemoved = true;
        public MainMenuSection()
            : base(0, new Quasar.GUI.Layout("", LanguageManager.Texts["MAIN_MENU"], ExtendedGameTemplate.Template))
        {
            // Clears the input indices bound by earlier choices; each button handler sets them
            // again from whoever pressed.
            InputManager.ClearIndices();
            Group g = new Group(this.Layout);
            g.SetId("MainMenuGroup");

            AddButton(g, "PlayGame", LanguageExtender.Translate("PLAY_GAME"), SoloButtonClick);
            AddButton(g, "Shop", LanguageExtender.Translate("NINJA_SHOP"), ShopButtonClick);
            AddButton(g, "Extras", LanguageExtender.Translate("EXTRAS"), ExtrasButtonClick);
            
            if (Guide.IsTrialMode)
            {
                AddButton(g, "Unlock", LanguageExtender.Translate("UNLOCK_FULL"), PurchaseButtonClick);
                purchaseButtonRemoved = false;
            }

            AddButton(g, "Exit", LanguageExtender.Translate("EXIT"), ExitButtonClick);
            Layout.AddControl(g);
            ButtonInstructions bi = new ButtonInstructions(Layout);
            bi.Instructions.Add(new KeyValuePair<ButtonInstructions.InstructionsButtons, string>(ButtonInstructions.InstructionsButtons.Action1, LanguageExtender.Translate("OK")));
            Layout.AddControl(bi);
            Layout.OnCancel += OnCancel;
        }

        public override void InitSection()
        {
            GameManager.Clear();
            base.InitSection();
        }

        private bool OnCancel(Layout layout, Microsoft.Xna.Framework.PlayerIndex whoPressed)
        {
            PromptExit(whoPressed);
            // Returns true after showing the exit prompt, the same path the Exit button takes.
            return true;
        }

        private void ExitButtonClick(Button button, Microsoft.Xna.Framework.PlayerIndex whoPressed)
        {
            PromptExit(whoPressed);
        }

        private void PromptExit(PlayerIndex whoPressed)
        {
            Layout.ShowDialog(LanguageManager.Texts["EXIT"], LanguageManager.Texts["EXIT_PROMPT"], DialogOptions.YesNo, OnExitDialog);
        }

        private void ExtrasButtonClick(Button button, Microsoft.Xna.Framework.PlayerIndex whoPressed)
        {
            Quasar.Input.InputManager.SetIndex(whoPressed);
            ((BaseGame)Engine.Game).NextGameSectionId = ExtendedGameState.Extras;
        }

        private void OnExitDialog(DialogResult result, PlayerIndex whoPressed)
        {
            // Any answer other than Yes leaves the menu as it is.
            if (result == DialogResult.Yes)
            {
                ((BaseGame)Engine.Game).FinishGame();
            }
        }

        private void SoloButtonClick(Button button, Microsoft.Xna.Framework.PlayerIndex whoPressed)
        {
            
            // Order matters: the config is set, the game is started and the presser's index is
            // bound, all before the Loading section takes over.
            Quasar.GameUtils.Logic.Mode.GameConfig config = new SoloGameConfig(whoPressed);
            GameManager.SetConfig(config);
            GameManager.StartGame();
            Quasar.Input.InputManager.SetIndex(whoPressed);
            ((BaseGame)Engine.Game).NextGameSectionId = ExtendedGameState.Loading;
        }

        private void ShopButtonClick(Button button, Microsoft.Xna.Framework.PlayerIndex whoPressed)
        {
            Quasar.Input.InputManager.SetIndex(whoPressed);
            ((BaseGame)Engine.Game).NextGameSectionId = ExtendedGameState.Shop;
        }

        private void CheckPurchaseButton()
        {
            // Runs every frame but acts only once. When trial mode ends, the button is removed if
            // it is still present, and the flag stops further checks.
            if (!purchaseButtonRemoved && !Guide.IsTrialMode)
            {
                Control control = Layout.GetControl(UnlockButton);
                if (control != null)
                {
                    Layout.Remove(UnlockButton);
                }
                purchaseButtonRemoved = true;
            }
        }

        public void PurchaseButtonClick(Button button, Microsoft.Xna.Framework.PlayerIndex whoPressed)
        {
            // The purchase is left to XBLIGUtils, which receives the presser and this layout.
            XBLIGUtils.TryBuy(whoPressed, Layout);
        }

        public override void MainLoop()
        {
            Quasar.GameUtils.Player.Player.SetPresence((Quasar.GameUtils.Game.GamerPresenceMode)GamerPresencePlayModes.InMenus);
            CheckPurchaseButton();
            base.MainLoop();
        }
    }
}
