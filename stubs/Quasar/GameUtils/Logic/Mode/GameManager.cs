// Stand-in for the engine's game modes (Quasar.GameUtils.Logic.Mode): the current config and game data, rounds and stages.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Quasar.GameUtils.Logic.Mode
{
    /// <summary>A stage the game data loads and updates.</summary>
    public interface IStage
    {
        void Update();
    }

    public interface IStageLoader { }

    /// <summary>The chosen mode and players; it makes the persistent data a game runs on.</summary>
    public abstract class GameConfig
    {
        protected GameConfig(int gameMode) { GameMode = gameMode; }

        public int GameMode { get; }
        public abstract List<PlayerIndex> PlayerIndices { get; }
        public abstract List<uint> PlayerIds { get; }

        public abstract PersistentGameData SetupPersistentData();

        public virtual void Dispose() { }
    }

    /// <summary>Data kept across rounds; each round gets new game data from it.</summary>
    public abstract class PersistentGameData
    {
        public GameData PrepareNextRound() { return DoPrepareNextRound(); }

        protected abstract GameData DoPrepareNextRound();
    }

    public abstract class SimplePersistentGameData<TConfig> : PersistentGameData where TConfig : GameConfig
    {
        protected SimplePersistentGameData(TConfig config) { Config = config; }

        public TConfig Config { get; }
    }

    /// <summary>One round: loads its stage, updates it, and reports when the stage is finished.</summary>
    public abstract class GameData
    {
        protected string modeDescription;
        protected string modeShortDescription;
        protected string modeTitle;

        protected GameData(PersistentGameData persistentData) { }

        /// <summary>Raised by FinishStage.</summary>
        public event Action<GameData> OnStageFinished;

        /// <summary>The stage the last LoadStage made.</summary>
        public IStage Stage { get; private set; }

        public IStage LoadStage()
        {
            Stage = DoLoadStage();
            return Stage;
        }

        protected abstract IStage DoLoadStage();

        public virtual void PrepareNextStage() { }

        public virtual void Update()
        {
            if (Stage != null)
                Stage.Update();
        }

        public virtual void FinishStage()
        {
            if (OnStageFinished != null)
                OnStageFinished(this);
        }
    }

    /// <summary>The running game: config set by the menu, game data made by StartGame.</summary>
    public static class GameManager
    {
        public static GameConfig CurrentConfig { get; private set; }
        public static GameData CurrentGame { get; private set; }

        /// <summary>The current config's mode, or -1 without a config.</summary>
        public static int GameMode { get { return CurrentConfig != null ? CurrentConfig.GameMode : -1; } }

        public static void SetConfig(GameConfig config) { CurrentConfig = config; }

        /// <summary>Makes the persistent data through the config and the first round's game data from it.</summary>
        public static void StartGame()
        {
            CurrentGame = CurrentConfig.SetupPersistentData().PrepareNextRound();
        }

        /// <summary>Drops the current game and disposes and drops the config.</summary>
        public static void Clear()
        {
            if (CurrentConfig != null)
                CurrentConfig.Dispose();
            CurrentConfig = null;
            CurrentGame = null;
        }
    }
}
