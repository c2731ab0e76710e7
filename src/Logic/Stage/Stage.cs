/*
 * Runs one game session as a state machine (Starting countdown, then Playing, which Pause and
 * Resume toggle with Paused, then Finished) that drives a zero-gravity physics world, the player
 * and three pooled lists of bonuses, hazards and power-ups. Each Update clocks the timer, flushes
 * removals queued in the previous frame and, while Starting or Playing, updates the player and the
 * hazards manager, queues entities left behind and steps the physics world. SpawnPattern places
 * pattern entities ahead of currentWidth and then advances it by the pattern's width. Pickups,
 * crashes and shuriken hits come in through public methods and leave as events. SetPlayer must run
 * before the first Update after StartGame, because UpdateElements reads the player.
 */
using System;
using Microsoft.Xna.Framework;
using FarseerPhysics.Dynamics;
using Quasar.Global;
using AvatarNinja2.Logic.Mode;
using Quasar.GameUtils.Logic;
using Quasar.GameUtils.Logic.Mode;
using Quasar.GameUtils.Logic.Pickup;
using AvatarNinja2.Logic.Mode.Arcade;

namespace AvatarNinja2.Logic.Stage
{
    internal class Stage : IStage, IDisposable, ICreator<Entities.Bonus>, ICreator<Entities.Hazard>, ICreator<Entities.PowerUp>
    {
        #region Constants
        /// <summary>
        /// The countdown length is in the same units as the timer's TotalTime, measured from
        /// countdownStart; with countdownStart 500 and TotalTime 2000, CountdownTimeLeft is 500 +
        /// 3000 - 2000 = 1500.
        /// </summary>
        private const long STAGE_START_COUNTDOWN = 3000;
        #endregion

        #region Events
        public event Action<Stage, uint> OnBonusScore;
        public event Action<Stage, uint> OnExtraScore;
        public event Action<Stage, Entities.Bonus> OnBonus;
        public event Action<Stage, Entities.Hazard> OnCrash;
        public event Action<Stage, Entities.Hazard, bool> OnShurikenHit;
        public event Action<Stage, Entities.Hazard> OnHazardSpawn;
        public event Action<Stage, Entities.Hazard> OnHazardRemove;
        public event Action<Stage, Entities.PowerUp> OnPowerUp;
        public event Action<Stage> OnStageStart;
        public event Action<Stage> OnLevelPassed;
        #endregion

        #region Attributes
        /// <summary>
        /// Decides which branch of Update runs; StartGame, StartStage, Pause, Resume, FinishStage
        /// and Dispose are the only methods that assign it.
        /// </summary>
        private StageState state;
        private Timer stageTimer = new Timer();
        private World world;
        private Entities.Player player;
        private HazardsManager hazardsManager;
        private LazyPooledList<Entities.Bonus> bonusList;
        private LazyPooledList<Entities.Hazard> hazardList;
        private LazyPooledList<Entities.PowerUp> powerUpList;
        /// <summary>
        /// Set by StartGame; the countdown ends when the timer passes this value plus
        /// STAGE_START_COUNTDOWN.
        /// </summary>
        private long countdownStart;
        /// <summary>
        /// Timer total recorded when the countdown ends and play begins.
        /// </summary>
        private long startTime;
        /// <summary>
        /// Copy of the player's X position, refreshed on each UpdateElements call.
        /// </summary>
        private float advancedDistance;
        /// <summary>
        /// X position where the next spawned pattern begins; it starts at the distance reached when
        /// play begins and grows by each pattern's width.
        /// </summary>
        private float currentWidth;
        #endregion

        #region Properties
        public StageState StageState
        {
            get { return state; }
        }
        public bool IsInPlayableState
        {
            get { return (state == StageState.Playing); }
        }

        public event Action<Stage> OnGameFinished;

        public Timer Timer
        {
            get { return stageTimer; }
        }
        public World World
        {
            get { return world; }
        }
        public Entities.Player Player
        {
            get { return player; }
        }
        public HazardsManager HazardsManager
        {
            get { return hazardsManager; }
        }
        public LazyPooledList<Entities.Bonus> Bonuses
        {
            get { return bonusList; }
        }
        public LazyPooledList<Entities.Hazard> Hazards
        {
            get { return hazardList; }
        }
        public LazyPooledList<Entities.PowerUp> PowerUps
        {
            get { return powerUpList; }
        }
        public long CountdownTimeLeft
        {
            // Goes negative once the countdown has passed; Update treats any value up to zero as
            // finished.
            get { return countdownStart + STAGE_START_COUNTDOWN - Timer.TotalTime; }
        }
        public long StartTime
        {
            get { return startTime; }
        }
        public float AdvancedDistance
        {
            get { return advancedDistance; }
        }
        public float CurrentWidth
        {
            get { return currentWidth; }
        }
        public float TimeScale
        {
            get { return stageTimer.TimeScale; }
            set { stageTimer.TimeScale = value; }
        }
        #endregion

        #region Functions
        /// <summary>
        /// Each list's removal handler releases the entity back to its pool when a queued removal
        /// is flushed, and the manager's level end is re-raised as OnLevelPassed. The stage passes
        /// itself to the lists, and it implements ICreator for each entity type.
        /// </summary>
        public Stage()
        {
            world = new World(new Vector2(0f, 0f));

            bonusList = new LazyPooledList<Entities.Bonus>(this, 50);
            bonusList.OnItemRemoved += OnBonusRemoved;

            hazardList = new LazyPooledList<Entities.Hazard>(this, 25);
            hazardList.OnItemRemoved += OnHazardRemoved;

            powerUpList = new LazyPooledList<Entities.PowerUp>(this, 5);
            powerUpList.OnItemRemoved += OnPowerUpRemoved;

            hazardsManager = new HazardsManager(this);
            hazardsManager.OnLevelEnd += OnLevelUp;
        }

        /// <summary>
        /// The stage is owner of the player's memory, so it is instanced here.
        /// </summary>
        /// <param name="playerIndex"></param>
        public void SetPlayer(Microsoft.Xna.Framework.PlayerIndex playerIndex)
        {
            player = new Entities.Player(this, playerIndex);
        }

        /// <summary>
        /// Puts the stage into Starting only; hazards do not start until StartStage runs after the
        /// countdown.
        /// </summary>
        public void StartGame()
        {
            stageTimer.Reset();
            stageTimer.Resume();

            state = StageState.Starting;

            countdownStart = stageTimer.CurrentTotalTime;
        }

        private void OnBonusRemoved(Entities.Bonus bonus)
        {
            bonus.Release();
        }

        /// <summary>
        /// The event fires before Release, so listeners still see the hazard in its spawned state.
        /// </summary>
        private void OnHazardRemoved(Entities.Hazard hazard)
        {
            if (OnHazardRemove != null)
                OnHazardRemove(this, hazard);

            hazard.Release();
        }
        private void OnPowerUpRemoved(Entities.PowerUp powerUp)
        {
            powerUp.Release();
        }

        public void StartStage()
        {
            startTime = stageTimer.TotalTime;
            state = StageState.Playing;

            // Later patterns are then placed relative to where the player stands when play begins,
            // not relative to zero.
            currentWidth = AdvancedDistance;
            hazardsManager.Start();

            if (OnStageStart != null)
                OnStageStart(this);
        }
        /// <summary>
        /// Pause only works from Playing, so the countdown in Starting cannot be paused; Resume
        /// likewise only acts from Paused.
        /// </summary>
        public void Pause()
        {
            if (state != StageState.Playing)
                return;

            stageTimer.Pause();
            state = StageState.Paused;
        }
        public void Resume()
        {
            if (state != StageState.Paused)
                return;

            stageTimer.Resume();
            state = StageState.Playing;
        }

        public bool IsPaused
        {
            get { return (state == StageState.Paused); }
        }
        public bool IsFinished
        {
            get { return (state == StageState.Finished); }
        }

        /// <summary>
        /// Removals queued during the last frame (by pickups, shuriken hits or distance checks) are
        /// flushed before anything updates. In Paused and Finished only that flush runs, and in
        /// Finished the timer still clocks.
        /// </summary>
        public void Update()
        {
            if (state != StageState.Paused)
                stageTimer.Clock(35f);

            RemovePendingEntities();

            switch (StageState)
            {
                case StageState.Starting:
                    {
                        // When the countdown ends, StartStage switches to Playing and the elements
                        // still update in that same frame.
                        if (CountdownTimeLeft <= 0)
                            StartStage();

                        UpdateElements();
                    }
                    break;
                case StageState.Playing:
                    {
                        UpdateElements();
                    }
                    break;
            }
        }

        public void GotPowerUp(Entities.PowerUp p)
        {
            // An entity may be reported more than once before its removal is flushed; it is
            // released at once, so the Released check stops a second reward. Contacts the physics
            // step still reports in the frame the run ended count for nothing, so the results and
            // saved data agree.
            if (p.Released || state == StageState.Finished)
                return;

            // The removal is queued for the next Update, but Release happens at once, which sets
            // the Released flag that the guard above checks.
            powerUpList.RemoveLater(p);
            p.Release();
            p.ApplyPowerUp();

            if (OnPowerUp != null)
                OnPowerUp(this, p);
        }
        public void GotBonus(Entities.Bonus b)
        {
            if (b.Released || state == StageState.Finished)
                return;

            bonusList.RemoveLater(b);
            b.Release();

            // The money depends on whether the bonus is special; the score reaches listeners only
            // through OnBonusScore.
            ShopManager.Instance.IncMoney(GameGlobals.BonusMoney(b.IsSpecial));
            if (OnBonusScore != null)
                OnBonusScore(this, b.BonusScore);

            if (OnBonus != null)
                OnBonus(this, b);
        }
        public void AddScore(uint extraScore)
        {
            if (OnExtraScore != null)
                OnExtraScore(this, extraScore);
        }
        public void Crashed(Entities.Hazard h)
        {
            // Uses the same guards as the pickups, but the hazard stays in the list; the player
            // decides what the crash does.
            if (h.Released || state == StageState.Finished)
                return;

            player.Crashed(h);
            if (OnCrash != null)
                OnCrash(this, h);
        }
        /// <summary>
        /// The player updates first so that advancedDistance and the removal checks use its new
        /// position; forces are cleared only after the physics step has used them.
        /// </summary>
        private void UpdateElements()
        {
            player.Update();
            advancedDistance = player.Position.X;

            hazardsManager.Update();

            CheckEntityRemoval();

            world.Step(Timer.LastIntervalSeconds);
            world.ClearForces();
        }

        /// <summary>
        /// Entities farther behind the player than EntityRemoveDistance are queued rather than
        /// removed during the loop, and they are flushed at the start of the next Update.
        /// </summary>
        private void CheckEntityRemoval()
        {
            // -5 is because the map does move once the player gets there.

            foreach (var h in hazardList)
                if (h.Position.X < player.Position.X - GameGlobals.EntityRemoveDistance)
                    hazardList.RemoveLater(h);
            foreach (var b in bonusList)
                if (b.Position.X < player.Position.X - GameGlobals.EntityRemoveDistance)
                    bonusList.RemoveLater(b);
            foreach (var p in powerUpList)
                if (p.Position.X < player.Position.X - GameGlobals.EntityRemoveDistance)
                    powerUpList.RemoveLater(p);
        }

        private void RemovePendingEntities()
        {
            hazardList.RemovePending();
            bonusList.RemovePending();
            powerUpList.RemovePending();
        }

        /// <summary>
        /// Each entity lands at its pattern offset plus currentWidth plus PatternSpawnDistance;
        /// with currentWidth 100, a bonus at offset 1 lands at 101 + PatternSpawnDistance.
        /// </summary>
        public void SpawnPattern(Logic.Patterns.HazardPattern pattern)
        {
            foreach (var bonusPosEntry in pattern.BonusPositions)
            {
                foreach (float position in bonusPosEntry.Value)
                {
                    Entities.Bonus bonus = bonusList.FetchAndAdd();
                    bonus.Init(bonusPosEntry.Key, position + currentWidth + GameGlobals.PatternSpawnDistance);
                }
            }
            foreach (var hazardPosEntry in pattern.HazardPositions)
            {
                foreach (float position in hazardPosEntry.Value)
                {
                    Entities.Hazard h = hazardList.FetchAndAdd();

                    // A StrongWall ignores its pattern offset and is placed DistanceForNextLevel
                    // ahead of the player's current X.
                    if (hazardPosEntry.Key == Entities.Hazard.HazardTypes.StrongWall)
                    {
                        float wallPos = Player.Position.X + hazardsManager.DistanceForNextLevel;
                        h.Init(hazardPosEntry.Key, wallPos);
                    }
                    else
                        h.Init(hazardPosEntry.Key, position + currentWidth + GameGlobals.PatternSpawnDistance);

                    if (OnHazardSpawn != null)
                        OnHazardSpawn(this, h);
                }
            }
            foreach (var powerUpPosEntry in pattern.PowerUpPositions)
            {
                foreach (float position in powerUpPosEntry.Value)
                {
                    Entities.PowerUp powerUp = powerUpList.FetchAndAdd();
                    powerUp.Init(powerUpPosEntry.Key, position + currentWidth + GameGlobals.PatternSpawnDistance);
                }
            }

            // The next pattern then starts where this one ends, so patterns do not overlap.
            currentWidth += pattern.Width;
        }
        private void OnLevelUp()
        {
            if (OnLevelPassed != null)
                OnLevelPassed(this);
        }

        /// <summary>
        /// Only the first hittable hazard in list order that lies between the player and
        /// ShurikenRange ahead is considered; the loop stops after it whether or not the hit
        /// succeeds.
        /// </summary>
        public void ShurikenThrown()
        {
            foreach (var h in hazardList)
            {
                if (h.IsHittable)
                {
                    float deltaX = (h.Position.X - player.Position.X);

                    // Check if it's not besides the player, or behind it.
                    if (deltaX < 0f || deltaX > GameGlobals.ShurikenRange)
                        continue;

                    // A hazard that takes the hit is queued for removal; if the hit fails,
                    // listeners still get the event with hit set to false.
                    bool hit = h.ShurikenHit();
                    if (hit)
                        hazardList.RemoveLater(h);

                    if (OnShurikenHit != null)
                        OnShurikenHit(this, h, hit);

                    break;
                }
            }
        }

        /// <summary>
        /// Stage coordinates map directly onto the XY plane with Z fixed at 0.
        /// </summary>
        public Microsoft.Xna.Framework.Vector3 WorldPosition(Vector2 stagePosition)
        {
            return new Vector3(stagePosition.X, stagePosition.Y, 0f);
        }

        /// <summary>
        /// After this, GotPowerUp, GotBonus and Crashed ignore further calls.
        /// </summary>
        public void FinishStage()
        {
            state = StageState.Finished;
            if (OnGameFinished != null)
                OnGameFinished(this);
        }

        ~Stage()
        {
            Dispose();
        }
        /// <summary>
        /// Flushing the queued removals releases those entities to their pools before the timer
        /// reference is dropped.
        /// </summary>
        public void Dispose()
        {
            RemovePendingEntities();

            stageTimer = null;
            state = StageState.Finished;
        }
        #endregion

        #region ICreator<> Implementations
        /// <summary>
        /// These explicit implementations build new entities bound to this stage for the pooled
        /// lists.
        /// </summary>
        Entities.Bonus ICreator<Entities.Bonus>.Create()
        {
            return new Entities.Bonus(this);
        }
        Entities.Hazard ICreator<Entities.Hazard>.Create()
        {
            return new Entities.Hazard(this);
        }
        Entities.PowerUp ICreator<Entities.PowerUp>.Create()
        {
            return new Entities.PowerUp(this);
        }
        #endregion

        #region Handlers
        public delegate void PlayerHandler(Stage s, Entities.Player player);
        #endregion
    }
}
