/*
 * Exercises the game's data rules through its real classes, with no test doubles: shop prices and
 * saving, weighted hazard-pattern picks, pattern generators, coin scoring under the multiplier,
 * what a finished run records, the stored-score checksum, config round trips and the trial stop.
 * Most of these rules live in static singletons (ShopManager, StatsManager, GameP2PScoreManager,
 * GameManager, GameConfig, Guide), so the tests share state across the whole run. Each test that
 * touches saved data first calls GameRunner.NewFolder, then puts back in a finally block whatever
 * statics it changed. The helpers FreshShop, Stats and StartRound reload the shop, read stats
 * through reflection and set up a playable solo round.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Net;
using Quasar.GameUtils.Logic.Mode;
using Quasar.GameUtils.Scores;
using Quasar.GameUtils.Stats;
using Quasar.GameUtils.Storage;
using Quasar.GameUtils.XBLIG.Scores;
using AvatarNinja2.Logic;
using AvatarNinja2.Logic.Mode.Arcade;
using AvatarNinja2.Logic.Mode.Arcade.Solo;
using AvatarNinja2.Logic.Patterns;
using AvatarNinja2.Logic.Stage.Entities;
using AvatarNinja2.Scores;
using AvatarNinja2.Sections;
using Xunit;
using GameConfig = AvatarNinja2.Config.GameConfig;
using Stage = AvatarNinja2.Logic.Stage.Stage;

namespace AvatarNinja2.Tests
{
    public class DataRulesTests
    {
        /// <summary>
        /// Static is included because PatternManager.patterns is a static field; NonPublic is what
        /// lets StatsOf and that field be reached at all.
        /// </summary>
        const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
        /// <summary>
        /// A fixed tick count, so the checksum asserted below never depends on the clock.
        /// </summary>
        static readonly DateTime When = new DateTime(634609152000000000L); // 2012-01-01

        /// <summary>A score manager of its own, loading the current folder's scores as the game's does at start.</summary>
        class FreshScores : GameP2PScoreManager { public FreshScores() : base(null, true) { } }

        /// <summary>Drops the shop singleton, so the next Instance loads from the current folder.</summary>
        static ShopManager FreshShop()
        {
            // Reload has to come before Instance; otherwise the cached shop, with its in-memory
            // money and levels, would come back instead of one read from disk.
            GameRunner.Reload();
            return ShopManager.Instance;
        }

        static Dictionary<string, long> Stats()
        {
            // StatsOf is not public, so it is called by reflection for pad One.
            var stats = (IEnumerable<KeyValuePair<string, long>>)typeof(StatsManager).GetMethod("StatsOf", Hidden)
                .Invoke(StatsManager.Instance, new object[] { PlayerIndex.One });
            // ToDictionary builds a new dictionary, so a snapshot taken before FinishStage is not
            // changed by what the run records afterwards.
            return stats.ToDictionary(p => p.Key, p => p.Value);
        }

        static long Stat(Dictionary<string, long> stats, string key)
        {
            long v;
            // A key that was never recorded leaves v at 0, so a stat missing before the run still
            // counts as a rise from 0.
            stats.TryGetValue(key, out v);
            return v;
        }

        /// <summary>A solo round loaded and played past the countdown, as the menu and the loader set it up.</summary>
        static ArcadeGameData StartRound()
        {
            GameManager.SetConfig(new SoloGameConfig(PlayerIndex.One));
            GameManager.StartGame();
            // The cast throws InvalidCastException if the solo config starts any game other than
            // ArcadeGameData.
            var data = (ArcadeGameData)GameManager.CurrentGame;
            data.PrepareNextStage();
            data.LoadStage();
            // This loop has no frame limit: a stage that never becomes playable hangs the test
            // instead of failing it.
            while (!data.Stage.IsInPlayableState)
                data.Update();
            return data;
        }

        [Fact]
        public void ShopUpgradeChargesTheLevelPriceStopsAtFiveAndSurvivesReload()
        {
            GameRunner.NewFolder();
            try
            {
                ShopManager shop = FreshShop();
                var combo = ShopManager.ShopCategory.Combo;
                var focus = ShopManager.ShopCategory.FocusLength;
                // With no money the upgrade is refused and the level stays 0.
                Assert.False(shop.Upgrade(combo, PlayerIndex.One));
                Assert.Equal(0, shop.CategoryLevel(combo));

                // 17500 pays combo levels 1 to 5 (1000+2000+3000+4000+5000 = 15000) and focus
                // level 1 (1000), leaving 1500; that is too little for focus level 2 (2000) but
                // enough for magic recovery level 1 (1000), which leaves 500.
                shop.IncMoney(17500);
                for (int level = 0; level < ShopManager.MAX_LEVEL; level++)
                {
                    int money = shop.Money, price = shop.UpgradePrice(combo);
                    Assert.Equal(1000 * (level + 1), price);
                    Assert.True(shop.Upgrade(combo, PlayerIndex.One));
                    Assert.Equal(money - price, shop.Money);
                    Assert.Equal(level + 1, shop.CategoryLevel(combo));
                }
                // A price of -1 marks a category already at the maximum level, and from then on
                // Upgrade returns false.
                Assert.Equal(-1, shop.UpgradePrice(combo));
                Assert.False(shop.Upgrade(combo, PlayerIndex.One));
                Assert.True(shop.Upgrade(focus, PlayerIndex.One));
                Assert.False(shop.Upgrade(focus, PlayerIndex.One)); // 1500 left, 2000 needed
                Assert.Equal(1500, shop.Money);

                // A reloaded shop must show the money and levels that the earlier upgrades saved.
                shop = FreshShop();
                Assert.Equal(1500, shop.Money);
                Assert.Equal(5, shop.ComboLevel);
                Assert.Equal(1, shop.FocusLengthLevel);
                Assert.True(shop.Upgrade(ShopManager.ShopCategory.MagicRecovery, PlayerIndex.One));

                shop = FreshShop();
                Assert.Equal(500, shop.Money);
                Assert.Equal(1, shop.MagicRecoveryLevel);

                // Single fails the test unless there is exactly one shop_data.xml under the
                // current folder.
                string file = Directory.GetFiles(".", "shop_data.xml", SearchOption.AllDirectories).Single();
                XDocument doc = XDocument.Load(file);
                // A level above the maximum written straight into the file must be clamped to
                // MAX_LEVEL when the shop loads.
                doc.Root.SetAttributeValue("focusLengthLevel", "9");
                doc.Save(file);
                Assert.Equal(ShopManager.MAX_LEVEL, FreshShop().FocusLengthLevel);
            }
            finally
            {
                // The reload runs even on failure, so later tests never see this folder's shop.
                GameRunner.Reload();
            }
        }

        [Fact]
        public void PatternPickIsWeightedWithRestFromLevelOneAndEasyFallback()
        {
            // GetValue(null) reads the static field; the dictionary is the live one, so the lists
            // seen below are refilled by each UpdatePatterns call.
            var lists = (Dictionary<HazardPatternType, List<HazardPattern>>)typeof(PatternManager).GetField("patterns", Hidden).GetValue(null);
            PatternManager.UpdatePatterns(1);
            List<HazardPattern> rest = lists[HazardPatternType.Rest], easy = lists[HazardPatternType.Easy];
            Assert.Empty(lists[HazardPatternType.Medium]);
            Assert.Empty(lists[HazardPatternType.Hard]);
            // With weights 2 and 1, the first rest pattern should get about two thirds of the rest
            // picks, which is the band asserted for flat.
            Assert.Equal(new[] { 2, 1 }, rest.Select(p => p.Weight));
            foreach (HazardPattern p in rest)
            {
                Assert.Equal(9f, p.Width);
                // Each rest pattern is 9 wide and holds exactly 9 coins and no hazards.
                Assert.Equal(9, p.BonusPositions.Values.Sum(l => l.Count));
                Assert.Equal(0, p.HazardPositions.Values.Sum(l => l.Count));
            }
            Assert.Equal(3, rest[1].BonusPositions[Bonus.BonusTypes.High].Count);

            // Level 1 has no Medium or Hard patterns: past 25% their 41% goes to Easy.
            int n = 9000, inEasy = 0, inRest = 0, flat = 0;
            for (int i = 0; i < n; i++)
            {
                HazardPattern p = PatternManager.GetNextPattern(1, 0.5f);
                Assert.NotNull(p);
                if (easy.Contains(p)) inEasy++;
                if (rest.Contains(p)) inRest++;
                if (p == rest[0]) flat++;
            }
            // The bands leave room for random spread: over 9000 picks, a share near 0.25 varies by
            // only about 0.005 either way. If inRest were 0, flat / inRest would be NaN and the
            // last check would fail.
            Assert.InRange(inEasy / (float)n, 0.67f, 0.75f);
            Assert.InRange(inRest / (float)n, 0.22f, 0.28f);
            Assert.InRange(flat / (float)inRest, 0.62f, 0.71f);

            // Hard patterns exist from level 6, yet with 0.2f as the second argument none of 2000
            // picks may be one of them.
            PatternManager.UpdatePatterns(6);
            Assert.NotEmpty(lists[HazardPatternType.Hard]);
            for (int i = 0; i < 2000; i++)
                Assert.DoesNotContain(PatternManager.GetNextPattern(6, 0.2f), lists[HazardPatternType.Hard]);
        }

        [Fact]
        public void MiddleWallCoinsSkipTheWallUnitAndStrongWallPatternsAreAsWideAsReserved()
        {
            // Only the Hard and StrongWall keys exist, so the generators must write into these
            // lists alone.
            var lists = new Dictionary<HazardPatternType, List<HazardPattern>>
            {
                { HazardPatternType.Hard, new List<HazardPattern>() },
                { HazardPatternType.StrongWall, new List<HazardPattern>() },
            };
            new Logic.Patterns.Generators.MiddleWallPatternGenerator().Generate(6, lists);
            foreach (HazardPattern p in lists[HazardPatternType.Hard])
            {
                // Single also asserts that every Hard pattern has exactly one wall.
                float wall = p.HazardPositions[Hazard.HazardTypes.Wall].Single();
                var coins = p.BonusPositions.Values.SelectMany(l => l).ToList();
                // No coin may sit within half a unit of the wall, and at least one must sit in the
                // unit just past it: for a wall at 4, nothing in (3.5, 4.5) and a coin in (4.5,
                // 5.5).
                Assert.DoesNotContain(coins, c => Math.Abs(c - wall) < 0.5f);
                Assert.Contains(coins, c => c > wall + 0.5f && c < wall + 1.5f);
            }

            new Logic.Patterns.Generators.SimpleStrongWallGenerator().Generate(5, lists);
            // Single also proves that MiddleWallPatternGenerator put nothing into StrongWall and
            // that the strong-wall generator added exactly one pattern.
            Assert.Equal(Logic.Patterns.Generators.SimpleStrongWallGenerator.PatternWidth(5), lists[HazardPatternType.StrongWall].Single().Width);
        }

        [Fact]
        public void CoinScoreIsScaledByTheMultiplierAndExtraScoreIsNot()
        {
            GameRunner.NewFolder();
            var stage = new Stage();
            stage.SetPlayer(PlayerIndex.One);
            var score = new ArcadeScoreManager(stage);
            var heard = new List<uint>();
            score.OnScoreChanged += heard.Add;
            stage.StartGame();
            // 300 updates from the start; the asserts then require that the stage is playable and
            // the multiplier has grown above 1.
            for (int i = 0; i < 60 * 5; i++)
                stage.Update();
            Assert.True(stage.IsInPlayableState);

            float m = stage.Player.Multiplier;
            Assert.True(m > 1f);
            int money = ShopManager.Instance.Money;
            Bonus coin = stage.Bonuses.FetchAndAdd();
            // The coin is placed 30 ahead of the player and reported directly through GotBonus, so
            // no collision has to happen.
            coin.Init(Bonus.BonusTypes.HighSpecial, stage.Player.Position.X + 30);
            stage.GotBonus(coin);
            stage.GotBonus(coin);   // a second report before the removal is flushed counts for nothing
            stage.AddScore(50);
            // Only the coin is scaled, and its scaled value is truncated to uint: if SpecialBonus
            // were 100 and m were 1.5, the score would be 150 + 50 = 200.
            Assert.Equal((long)(uint)(GameGlobals.SpecialBonus * m) + 50, score.CurrentScore);
            // Listeners hear the unscaled amounts, once each, so the duplicate report raised no
            // event.
            Assert.Equal(new uint[] { GameGlobals.SpecialBonus, 50 }, heard);
            // Money rises by a single BonusMoney(true), which confirms the duplicate report paid
            // nothing.
            Assert.Equal(money + GameGlobals.BonusMoney(true), ShopManager.Instance.Money);

            stage.Player.SetExtraMultiplier();
            stage.Update();
            // The extra multiplier takes effect during the next Update; the extra 0.1 allows for
            // the ordinary growth within that frame.
            Assert.InRange(stage.Player.Multiplier - m, GameGlobals.ExtraMultiplierBonus, GameGlobals.ExtraMultiplierBonus + 0.1f);
        }

        [Fact]
        public void FinishedRunRecordsItsStatsAndOnlyANonZeroScore()
        {
            GameRunner.NewFolder();
            try
            {
                // A zero score and a non-zero one are run in turn in the same folder, so stats
                // accumulate and each check compares the numbers from just before and just after.
                foreach (uint points in new uint[] { 0, 1234 })
                {
                    ArcadeGameData data = StartRound();
                    // Sixty more frames, so the run has some play time and distance before it
                    // ends.
                    for (int i = 0; i < 60; i++)
                        data.Update();
                    data.Stage.AddScore(points);
                    var stats = Stats();
                    var scores = GameP2PScoreManager.Instance.LocalAggregateHighscores(ScorePeriod.AllTime);
                    // Snapshots are taken before FinishStage; the distance recorded is the
                    // player's X times 100, truncated to uint.
                    uint distance = (uint)(data.Stage.Player.Position.X * 100);

                    data.FinishStage();

                    var after = Stats();
                    Assert.Equal(Stat(stats, "games_played") + 1, Stat(after, "games_played"));
                    Assert.Equal(Stat(stats, "total_distance") + distance, Stat(after, "total_distance"));
                    Assert.Equal(Stat(stats, "total_score") + points, Stat(after, "total_score"));
                    Assert.True(Stat(after, "play_time") > Stat(stats, "play_time"));
                    Assert.True(Stat(after, "max_level") >= 1);
                    // added holds the local all-time entries that appear only after FinishStage.
                    var added = GameP2PScoreManager.Instance.LocalAggregateHighscores(ScorePeriod.AllTime).Except(scores).ToList();
                    if (points == 0)
                        Assert.Empty(added);
                    else
                    {
                        GameHighscore entry = Assert.Single(added);
                        Assert.Equal(1234, entry.Score);
                        Assert.Equal(1u, entry.MaxLevel);
                        Assert.True(entry.IsLocal);
                        Assert.Equal(Quasar.GameUtils.Player.Player.GetPlayerName(PlayerIndex.One), entry.Gamer);
                    }
                }
            }
            finally
            {
                // Clearing the game even on failure keeps later tests from finding this round
                // still current.
                GameManager.Clear();
            }
        }

        [Fact]
        public void StoredScoresKeepAStableChecksumUpToTheLimits()
        {
            // Score*level/7 + ticks/13687124537 + fixed gamer hash/4: the same value in every process.
            Assert.Equal(186858248L, new GameHighscore("Ninja", 1000, When, 7, true).CheckSum);

            // A score close to the limit, with level 34, must come back unchanged after Save and a
            // load by a new manager.
            GameRunner.NewFolder();
            var m = new FreshScores();
            m.SetNewScore(PlayerIndex.One, 74999999, 34);
            m.Save();
            // The new manager reads the folder's saved scores, and Single fails if anything other
            // than the one saved entry is there.
            GameHighscore kept = new FreshScores().LocalAggregateHighscores(ScorePeriod.AllTime).Single();
            Assert.Equal((74999999L, 34u), (kept.Score, kept.MaxLevel));
        }

        [Fact]
        public void ConfigSavesGatheredSettingsAndAppliesThemOnLoad()
        {
            GameRunner.NewFolder();
            // These are process-wide statics, so their starting values are kept and put back in
            // finally.
            bool p2p = GameP2PScoreManager.Enabled, vibration = GameConfig.VibrationEnabled, warned = GameConfig.HighScoresWarningShown;
            try
            {
                GameP2PScoreManager.Enabled = false;
                GameConfig.VibrationEnabled = false;
                GameConfig.HighScoresWarningShown = true;
                GameConfig.SaveConfig();

                GameP2PScoreManager.Enabled = true;
                GameConfig.VibrationEnabled = true;
                GameConfig.HighScoresWarningShown = false;
                // Every value is flipped after saving, so only LoadConfig can bring back the saved
                // ones.
                GameConfig.LoadConfig();

                Assert.False(GameP2PScoreManager.Enabled);
                // Loading must also push the disabled flag into the score manager instance, which
                // keeps an Enabled of its own.
                Assert.False(((XBLIGScoreManager<GameHighscore>)GameP2PScoreManager.Instance).Enabled);
                Assert.False(GameConfig.VibrationEnabled);
                Assert.True(GameConfig.HighScoresWarningShown);
            }
            finally
            {
                GameP2PScoreManager.Enabled = p2p;
                GameConfig.VibrationEnabled = vibration;
                GameConfig.HighScoresWarningShown = warned;
            }
        }

        [Fact]
        public void TrialStopsThePlayOnReachingLevelSevenOnly()
        {
            GameRunner.NewFolder();
            try
            {
                // Trial play reaching level 6 goes on, trial play reaching level 7 pauses, and the
                // full game reaching level 7 goes on.
                foreach (var (trial, level, stops) in new[] { (true, 6u, false), (true, 7u, true), (false, 7u, false) })
                {
                    Guide.SimulateTrialMode = trial;
                    Stage stage = StartRound().Stage;
                    // Only the constructor's effects are wanted here; the section object is not
                    // kept.
                    new StageSection(stage);
                    // What HazardsManager.Update does when the level's distance is passed.
                    stage.HazardsManager.SetLevel(level - 1);
                    stage.HazardsManager.NextLevel();
                    stage.HazardsManager.OnLevelEnd();
                    // SetLevel(level - 1) followed by NextLevel lands exactly on level; for 7 that
                    // is 6, then 7.
                    Assert.Equal(level, stage.HazardsManager.CurrentLevel);
                    Assert.Equal(stops, stage.IsPaused);
                }
            }
            finally
            {
                // The defaults are restored even on failure, so later tests start in trial mode
                // with saving on and no game running.
                Guide.SimulateTrialMode = true;
                StorageManager.Instance.SaveEnabled = true;
                GameManager.Clear();
            }
        }
    }
}
