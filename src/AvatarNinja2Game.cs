/*
 * Sets up the game on top of BaseGame. It loads config, sets the gamepad dead zone and physics
 * sleeping, registers the extended GUI template, maps section ids to new section objects and
 * preloads asset folders before base preloading. LoadSection removes a shared background section
 * before every section change and adds it back afterwards only for sections that need it. MainLoop
 * ticks the stats and peer score managers on each frame that is not paused. Two render resources,
 * a half-size reflection target and an antialias pass, are built on first access and kept in
 * static fields; Dispose saves scores before base teardown.
 */
using Microsoft.Xna.Framework.Graphics;
using Quasar;
using Quasar.Global;
using Quasar.GUI;
using Quasar.GameUtils.Game;
using Quasar.GameUtils.Sections;
using Quasar.Input;

namespace AvatarNinja2
{
	public class AvatarNinja2Game:BaseGame
	{
		public const string ContainerName = @"AvatarNinja2Save";
		/// <summary>
		/// Built by ReflectionRT on first read. Static, so every game instance shares it.
		/// </summary>
		static RenderTarget2D reflectionRT;
		static Quasar.Render.RenderPass2D aaPass;

		public AvatarNinja2Game():base(ContainerName, true)
		{
		}

		public override void LoadConfig()
		{
			Config.GameConfig.LoadConfig();
			// Ticked once at config load, and afterwards on each unpaused frame by MainLoop.
			Quasar.GameUtils.Stats.StatsManager.Instance.Update();
			Scores.GameP2PScoreManager.Instance.Update();
			// The debug score section is added only when ReadyToUse reports true at config time.
			if (Quasar.GameUtils.XBLIG.Scores.XBLIGDebugScoreSection<Scores.GameHighscore>.ReadyToUse)
			{
				AddExtraSection(new Quasar.GameUtils.XBLIG.Scores.XBLIGDebugScoreSection<Scores.GameHighscore>(Scores.GameP2PScoreManager.Instance));
			}
			Gamepad.SetDeadZone(0.5f);

			// With Farseer sleeping disabled, no body is put to sleep, so every body is stepped on
			// every physics update.
			FarseerPhysics.Settings.AllowSleep = false;
		}

		public override void MainLoop()
		{
			base.MainLoop();

			// Stats and score managers stand still while paused and pick up again on the next
			// frame that is not paused.
			if (this.state != States.Paused)
			{
				Quasar.GameUtils.Stats.StatsManager.Instance.Update();
				Scores.GameP2PScoreManager.Instance.Update();
			}
		}

		public override void InitGame()
		{
			base.InitGame();
		}

		protected override void LoadTemplate()
		{
			Quasar.GUI.TemplateManager.Templates.AddTemplate(Template.ExtendedGameTemplate.Template, new Template.ExtendedGameTemplate());
		}

		protected override void LoadSection(GameSection section, bool initSection)
		{

			// Remve bg section if moving to a section with its own bg
			RemoveExtraSection(Sections.BGSection.Instance);

			// The background was removed unconditionally just above and is added back below at
			// most once, so one load never leaves two copies.
			base.LoadSection(section, initSection);

			// Add bg section if moving to a section needing a bg.
			if (section.Id != 2
				&& section.Id != 3
				&& section.Id != 6
				&& section.Id != ExtendedGameState.Playing
				&& section.Id != ExtendedGameState.Loading
				)
			{
				// Sections 2, 3 and 6, Playing and Loading get no background. Every other id gets
				// the shared instance.
				Quasar.Global.Engine.Game.AddExtraSection(Sections.BGSection.Instance);
			}
		}

		protected override bool IsSignInSafe(Microsoft.Xna.Framework.PlayerIndex playerIndex, int state)
		{
			// Sign-in changes are refused only while playing or loading. Every other state allows
			// them.
			return state != ExtendedGameState.Playing
				&& state != ExtendedGameState.Loading;
		}

		protected override bool IsMenuState(int state)
		{
			// Playing, 1, 2 and Loading are the only non-menu states. Any other id counts as a
			// menu.
			return state != ExtendedGameState.Playing &&
				state != 1 &&
				state != 2 &&
				state != ExtendedGameState.Loading;
		}

		public override GameSection GetSection(int sectionId)
		{
			// Each call builds a new section object. Ids not listed here fall through to
			// base.GetSection.
			switch (sectionId)
			{
				case 0:
					return new Sections.MainMenuSection();
				case ExtendedGameState.Loading:
					return new Sections.LoadingSection();
				case ExtendedGameState.Settings:
					return new Sections.SettingsSection();
				case ExtendedGameState.Controls:
					return new Sections.ControlsSection();
				case ExtendedGameState.Extras:
					return new Sections.ExtrasSection();
				case ExtendedGameState.Shop:
					return new Sections.ShopSection();
				case ExtendedGameState.HighScores:
					return new Sections.HighScoresSection();
			}
			return base.GetSection(sectionId);
		}
		protected override void PreloadThings()
		{
			// Instance the shop manager data
			Logic.Mode.Arcade.ShopManager shop = Logic.Mode.Arcade.ShopManager.Instance;

			// Subfolders are listed next to their parent folders, and assets load in this order
			// before base.PreloadThings.
			preloadAssetDir(@"Textures/GUI/");
			preloadAssetDir(@"Textures/");
			preloadAssetDir(@"Fonts/");
			preloadAssetDir(@"Shaders/");
			preloadAssetDir(@"Sounds/");
			preloadAssetDir(@"Textures/Credits/");
			preloadAssetDir(@"Textures/HUD/");
			preloadAssetDir(@"Textures/OtherGames/");
			preloadAssetDir(@"Textures/Awards/");
			preloadAssetDir(@"Particles/");
			preloadAssetDir(@"Textures/Particles/");
			preloadAssetDir(@"Shaders/Particles/");
			preloadAssetDir(@"Models/");
			preloadAssetDir(@"Scenes/");
			preloadAssetDir(@"Textures/ShopItems/");
			preloadAssetDir(@"Textures/GUI/Shop/");
			preloadAssetDir(@"Models/Items/");
			preloadAssetDir(@"Models/Obstacles/");
			preloadAssetDir(@"Models/PowerupEffect/");
			preloadAssetDir(@"Animations/");
			preloadAssetDir(@"Models/Backgrounds/");
			
			

			Quasar.GameUtils.XBLIG.Avatar.AvatarDescriptionManager.GrabFriendDescriptions(5, 15);
			
			base.PreloadThings();
		}

		/// <summary>
		/// The target is sized from the back buffer at first access; a 1280x720 buffer gives
		/// 640x360. The cached target is not resized if the buffer changes later.
		/// </summary>
		public static RenderTarget2D ReflectionRT
		{
			get
			{
				if (reflectionRT == null)
				{
					reflectionRT = Quasar.Render.RenderPass2D.CreateRenderTarget(Engine.BackBufferSize * 0.5f);
				}
				return reflectionRT;
			}
		}

		/// <summary>
		/// Same lazy pattern as ReflectionRT. The pass is built once from the back buffer size at
		/// first access.
		/// </summary>
		public static Quasar.Render.RenderPass2D AntialiasPass
		{
			get
			{
				if (aaPass == null)
				{
					aaPass = new Quasar.Render.Passes.AntialiasRenderPass(Engine.BackBufferSize,4);
				}
				return aaPass;
			}
		}

		public override void Dispose()
		{
			// Scores are saved before base teardown runs.
			Scores.GameP2PScoreManager.Instance.Save();


			base.Dispose();
		}
	}
}
