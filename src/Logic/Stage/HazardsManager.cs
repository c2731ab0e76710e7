/*
 * Runs level progression for a stage. While active, each Update spawns the next pattern, picked
 * for the current level and progress fraction, whenever the player's advanced distance comes
 * within the spawn distance of the built end. A level lasts distanceToAdvance units from the
 * player's X when the level was set. Passing that point calls NextLevel and then OnLevelEnd. Start
 * must come after the stage has a player, because it subscribes to OnDie and resets the level from
 * the player's position.
 */
using AvatarNinja2.Logic.Patterns;
using AvatarNinja2.Logic.Stage.Entities;

namespace AvatarNinja2.Logic.Stage
{
	class HazardsManager
	{
		public enum ManagerState
		{
			Active,
			Paused
		}

		ManagerState state;
		Stage stage;

		public delegate void LevelEndHandler();
		public LevelEndHandler OnLevelEnd;
		uint currentLevel;
		float playerSpeed;
		long lastLevelChange;
		float initialDistance;
		float distanceToAdvance;

		public void Resume()
		{
			this.state = ManagerState.Active;
		}

		public uint CurrentLevel
		{
			get { return currentLevel; }
		}

		public float PlayerSpeed
		{
			get { return playerSpeed; }
		}

		public float InitialDistance
		{
			get { return initialDistance; }
		}

		public float DistanceToAdvance
		{
			get { return distanceToAdvance; }
		}

		public float DistanceForNextLevel
		{
			// While paused this reports the full level distance. Otherwise it reports the distance
			// left, never below 0.
			get { return (state==ManagerState.Paused)?distanceToAdvance:System.Math.Max(0, initialDistance + distanceToAdvance - stage.Player.Position.X); }
		}

		public HazardsManager(Stage stage)
		{
			currentLevel = 1;

			// The constructor's SetLevel may run before a player exists, leaving initialDistance
			// at 0. Start sets the level again.
			state = ManagerState.Paused;
			this.stage = stage;
			SetLevel(currentLevel);
		}

		public void SetLevel(uint level)
		{
			lastLevelChange = stage.Timer.TotalTime;
			currentLevel = level;
			playerSpeed = GameGlobals.PlayerSpeed(level);
			if (stage.Player != null)
			{
				initialDistance = stage.Player.Position.X;

			}
			else
			{
				initialDistance = 0;

			}
			// This is uint math, so level must be at least 1: level 1 gives 100 and level 3 gives
			// 150.
			distanceToAdvance = 100 + 25 * (level - 1);

			PatternManager.UpdatePatterns(level);
		}

		public void Start()
		{
			stage.Player.OnDie += Player_OnDie;
			SetLevel(currentLevel);
			Resume();
		}

		void Player_OnDie(Player obj)
		{
			Quasar.GameUtils.Logic.Mode.GameManager.CurrentGame.FinishStage();
		}

		public void Update()
		{
			if (state == ManagerState.Active && stage.AdvancedDistance >= stage.CurrentWidth - GameGlobals.PatternSpawnDistance)
			{
				// With initialDistance 0, distanceToAdvance 100 and advanced distance 50, the
				// fraction is 0.5.
				float currentPercentage = (stage.AdvancedDistance - initialDistance) / distanceToAdvance;
				float builtDistance = stage.CurrentWidth - initialDistance;

				// Levels 4, 8, 12 and so on take this branch. When the strong-wall pattern fits
				// across the level end, as at level 4 (175 units) with 160 built and a pattern at
				// least 15 wide, a strong wall and a power-up are spawned instead.
				if (((currentLevel - 1) % 4 == 3) &&
					builtDistance < distanceToAdvance && builtDistance + Patterns.Generators.SimpleStrongWallGenerator.PatternWidth(currentLevel) >= distanceToAdvance)
				{
					stage.SpawnPattern(PatternManager.GetStrongWallPattern());
					stage.SpawnPattern(PatternManager.GetPowerUpPattern());
				}
				else
				{
					stage.SpawnPattern(PatternManager.GetNextPattern(currentLevel, currentPercentage));
				}
			}

			// The level-end check runs in any state. NextLevel also sets the manager back to
			// active.
			if (stage.AdvancedDistance >= initialDistance + distanceToAdvance)
			{
				NextLevel();
				if (OnLevelEnd != null)
				{
					OnLevelEnd();
				}
			}
		}

		void Pause()
		{
			this.state = ManagerState.Paused;
		}

		public void NextLevel()
		{
			SetLevel(currentLevel + 1);

			Resume();
		}
	}
}
