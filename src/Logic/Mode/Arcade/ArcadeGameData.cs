/*
 * Sets up one arcade round and tracks its stats. The persistent data builds a fresh ArcadeGameData
 * for each round. That object points the stage loader at the first configured player, loads the
 * stage, attaches a score manager and subscribes to player and stage events, each of which adds
 * one to a named stat. Update starts play once the stage is Created. FinishStage closes the stage
 * and, in solo arcade mode only, records run totals and best values, submits a positive score and
 * saves the shop before calling the base class.
 */
using Microsoft.Xna.Framework.GamerServices;
using AvatarNinja2.Logic.Stage;
using AvatarNinja2.Logic.Stage.Entities;
using Quasar.GameUtils.Logic.Mode;
using Quasar.GameUtils.Stats;
using AvatarNinja2.Scores;


namespace AvatarNinja2.Logic.Mode.Arcade
{
  using Stage = AvatarNinja2.Logic.Stage.Stage;

  class ArcadePersistentGameData : SimplePersistentGameData<ArcadeGameConfig>
  {
    public ArcadePersistentGameData(ArcadeGameConfig config)
      : base(config)
    {

    }

    /// <summary>
    /// Each round gets a new ArcadeGameData that shares this persistent object, so per-round state
    /// such as the score manager starts empty.
    /// </summary>
    protected override GameData DoPrepareNextRound()
    {
      return new ArcadeGameData(this);
    }
  }
  class ArcadeGameData : BaseGameData
  {
    public delegate void WaveHandler(int wave, int time, int parTime, int timeScore, int flawlessScore, int waveEndScore, float scoreFactor, int totalScore);

    protected ArcadePersistentGameData persistentData;

    /// <summary>
    /// Null until DoLoadStage runs, and FinishStage reads it, so a stage must be loaded before it
    /// is finished.
    /// </summary>
    ArcadeScoreManager scores;
    int deathCount;
    public ArcadeGameData(ArcadePersistentGameData persistentData)
      : base(persistentData)
    {
      this.persistentData = persistentData;

      modeDescription = "";
      modeShortDescription = "";
      modeTitle = "";
    }


    public ArcadeScoreManager Score { get { return scores; } }
    public int DeathCount { get { return deathCount; } }

    public override void PrepareNextStage()
    {
      // Runs before loading so that the stage is built for the first entry in the configured
      // player indices.
      StageLoader.Instance.PlayerIndex = persistentData.Config.PlayerIndices[0];
    }

    protected override IStage DoLoadStage()
    {
      // The result is used without a null check, so the base loader must return the concrete Stage
      // type.
      Stage s = base.DoLoadStage() as Stage;
      scores = new ArcadeScoreManager(s);
      s.Player.OnThrowShuriken += Player_OnThrowShuriken;
      s.Player.OnCrash += Player_OnCrash;
      s.Player.OnSpellUsed += OnSpellUsed;
      s.OnPowerUp += stage_OnPowerUp;
      s.OnBonus += stage_OnBonus;
      return s;
    }

    void OnSpellUsed(Player obj, Player.SpellType spellType)
    {
      StatsManager.Instance.IncStatProgress(Stage.Player.Owner, "spells_used", 1);
    }

    void stage_OnPowerUp(Stage arg1, PowerUp arg2)
    {
      StatsManager.Instance.IncStatProgress(Stage.Player.Owner, "powerups_picked", 1);
    }

    void Player_OnCrash(Player obj, Hazard hazard)
    {
      StatsManager.Instance.IncStatProgress(Stage.Player.Owner, "hazard_hits", 1);
      // Every crash counts as a hazard hit. The switch adds a per-kind counter for the six listed
      // types, and any other type is counted only as a hazard hit.
      switch (hazard.HazardType)
      {
        case Hazard.HazardTypes.FloatingLog:
        case Hazard.HazardTypes.TallLog:
          StatsManager.Instance.IncStatProgress(Stage.Player.Owner, "log_hits", 1);
          break;
        case Hazard.HazardTypes.HighWood:
        case Hazard.HazardTypes.LowWood:
          StatsManager.Instance.IncStatProgress(Stage.Player.Owner, "spike_hits", 1);
          break;
        case Hazard.HazardTypes.Wall:
        case Hazard.HazardTypes.StrongWall:
          StatsManager.Instance.IncStatProgress(Stage.Player.Owner, "wall_hits", 1);
          break;
      }
    }
    void stage_OnBonus(Stage arg1, Bonus arg2)
    {
      StatsManager.Instance.IncStatProgress(Stage.Player.Owner, "coins_collected", 1);
    }

    void Player_OnThrowShuriken(Player obj)
    {
      StatsManager.Instance.IncStatProgress(Stage.Player.Owner, "shurikens_thrown", 1);
    }

    public override void Update()
    {
      base.Update();
      switch (Stage.StageState)
      {
        case StageState.Created:
          Stage.StartGame();
          break;
      }
    }

    public override void FinishStage()
    {
      // The stage is finished first, so the stats below read its final timer, position and level.
      Stage.FinishStage();
      if (persistentData.Config.GameMode == GameMode.ArcadeSolo)
      {
        // sc is dereferenced below without a null check, so an ArcadeSolo config has to be a
        // SoloGameConfig.
        Solo.SoloGameConfig sc = persistentData.Config as Solo.SoloGameConfig;
        StatsManager.Instance.IncStatProgress(Stage.Player.Owner, "play_time", (uint)Stage.Timer.TimeSince(Stage.StartTime));
        // Distance is stored in hundredths and truncated to uint: a player X of 12.345 is stored
        // as 1234.
        StatsManager.Instance.IncStatProgress(Stage.Player.Owner, "total_distance", (uint)(Stage.Player.Position.X * 100));
        StatsManager.Instance.IncStatProgress(Stage.Player.Owner, "games_played");

        // These use SetStatProgress rather than Inc, so the stored value is the best run's result
        // rather than a sum.
        StatsManager.Instance.SetStatProgress(sc.PlayerIndex, "max_level", Stage.HazardsManager.CurrentLevel);
        StatsManager.Instance.SetStatProgress(sc.PlayerIndex, "furthest_distance", (uint)(Stage.Player.Position.X * 100));
        StatsManager.Instance.IncStatProgress(sc.PlayerIndex, "button_presses", Stage.Player.PressedButtons);
        // A score of zero is neither submitted to the score manager nor added to total_score.
        if (scores.CurrentScore > 0)
        {
          GameP2PScoreManager.Instance.SetNewScore(sc.PlayerIndex, scores.CurrentScore, Stage.HazardsManager.CurrentLevel);
          StatsManager.Instance.IncStatProgress(sc.PlayerIndex, "total_score", (uint)scores.CurrentScore);
        }
        ShopManager.Instance.Save();
      }
      base.FinishStage();
    }
  }
}
