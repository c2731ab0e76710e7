/*
 * Drives a solo run through the static game manager one simulated 60 Hz frame at a time and checks
 * its rules: crashes and death, rhythm presses, jump and duck timing, spells, power-ups, pattern
 * placement, shurikens and level growth. Every test begins with Start, which makes a fresh folder,
 * config and game, loads a stage, strips generated hazards except strong walls, and frames until
 * the stage is playable. Frame always advances the shared default timer, then feeds the button
 * mask to the input manager, then updates the game, so clock and input stay in step. Dispose
 * clears the game after each test because the manager's state is shared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using AvatarNinja2.Items.Game;
using AvatarNinja2.Logic;
using AvatarNinja2.Logic.Mode.Arcade;
using AvatarNinja2.Logic.Mode.Arcade.Solo;
using AvatarNinja2.Logic.Patterns;
using AvatarNinja2.Logic.Stage;
using AvatarNinja2.Logic.Stage.Entities;
using Microsoft.Xna.Framework;
using Quasar.GameUtils.Logic.Mode;
using Quasar.Global;
using Quasar.Input;
using Xunit;
using State = AvatarNinja2.Logic.Stage.Entities.Player.PlayerState;
using HT = AvatarNinja2.Logic.Stage.Entities.Hazard.HazardTypes;
using PT = AvatarNinja2.Logic.Stage.Entities.PowerUp.PowerUpTypes;

namespace AvatarNinja2.Tests
{
    /// <summary>The rules of a run, on a stage made as the loading screen makes it, one frame at a time.</summary>
    public class StageRulesTests : IDisposable
    {
        /// <summary>
        /// Button bit flags for Frame's mask; several are OR-ed into one frame, e.g. LT | RT is 192
        /// for both triggers at once.
        /// </summary>
        const int A = 1, B = 2, X = 4, Y = 8, LT = 64, RT = 128;
        /// <summary>
        /// Looked up once and invoked as a static method, so Pad passes a null target.
        /// </summary>
        static readonly MethodInfo padFrame = typeof(InputManager).GetMethod("NextFrame", BindingFlags.NonPublic | BindingFlags.Static);

        /// <summary>A solo run's stage counted down to Playing; the hazards the generators lay are taken
        /// away again (but strong walls), so only the hazards a test places meet the runner.</summary>
        static Stage Start()
        {
            GameRunner.NewFolder();
            GameManager.SetConfig(new SoloGameConfig(PlayerIndex.One));
            GameManager.StartGame();
            GameManager.CurrentGame.PrepareNextStage();
            Stage s = (Stage)GameManager.CurrentGame.LoadStage();
            // Hooked before the first frame so no hazard laid during the countdown survives;
            // strong walls stay so the level test can meet one.
            s.OnHazardSpawn += (st, h) => { if (h.HazardType != HT.StrongWall) st.Hazards.RemoveLater(h); };
            // One frame always runs before the playable check; the loop then waits out the
            // countdown.
            Frame(s);
            while (!s.IsInPlayableState) Frame(s);
            return s;
        }

        /// <summary>One engine frame: the engine clock, the pad (button bits as in the pad script), the game.</summary>
        static void Frame(Stage s, int buttons = 0, int clocks = 1)
        {
            // Each clock adds 1000/60 ≈ 16.67 ms; with clocks = 3 a frame spans about 50 ms, which
            // the rhythm test uses to space presses and the pause test to wait about a minute.
            for (int i = 0; i < clocks; i++) Timer.DefaultTimer.Clock(1000f / 60f);
            // The buttons are set before the update so this frame's update sees them.
            Pad(buttons);
            GameManager.CurrentGame.Update();
        }

        /// <summary>The pad stand-in takes a frame's buttons only from its script reader (internal), so through reflection.</summary>
        static void Pad(int buttons) =>
            padFrame.Invoke(null, new[] { Enum.ToObject(padFrame.GetParameters()[0].ParameterType, buttons) });

        /// <summary>Leaves no game running for the tests that follow (each test's start lets go of the pad).</summary>
        public void Dispose()
        {
            GameManager.Clear();
        }

        /// <summary>
        /// Takes a hazard from the stage's pooled list and puts it ahead units from the runner's
        /// current X (negative is behind); callers keep it to check hits or removal.
        /// </summary>
        static Hazard Place(Stage s, HT type, float ahead)
        {
            Hazard h = s.Hazards.FetchAndAdd();
            h.Init(type, s.Player.Position.X + ahead);
            return h;
        }

        /// <summary>A crash into a wall placed just behind the runner (so only this call meets it).</summary>
        static void Hit(Stage s) => s.Crashed(Place(s, HT.Wall, -3f));

        /// <summary>
        /// Collects the power-up through GotPowerUp at once, so tests can read its effect right
        /// after the call without any frame.
        /// </summary>
        static void Give(Stage s, PT type)
        {
            PowerUp p = s.PowerUps.FetchAndAdd();
            p.Init(type, s.Player.Position.X + 30f);
            s.GotPowerUp(p);
        }

        /// <summary>Frames until the player leaves the state; returns how long it lasted (stage ms).</summary>
        static long Lasts(Stage s, State state, out float top)
        {
            // Measured on the stage timer, and the loop runs until the state changes, so results
            // carry one frame of slack; the tests allow a 16 ms window.
            long start = s.Timer.TotalTime;
            top = 0;
            while (s.Player.State == state)
            {
                Frame(s);
                // top keeps the highest Y seen, used for jump heights.
                top = Math.Max(top, s.Player.Position.Y);
            }
            return s.Timer.TotalTime - start;
        }

        [Fact]
        public void CrashCostsRhythmAndFocusOrAShieldThenInvincibilityAndDeathAtRhythmZero()
        {
            Stage s = Start();
            Player p = s.Player;
            // Met by running into it; up to 60 frames are allowed for the first crash.
            Place(s, HT.Wall, 2f);
            for (int i = 0; i < 60 && p.Crashes == 0; i++) Frame(s);
            Assert.Equal(1u, p.Crashes);
            Assert.True(p.IsInvincible && p.InvulnerabilityDueToCrash);
            // 91 frames ≈ 1517 ms, just past the 1500 ms of crash invincibility.
            for (int i = 0; i < 91; i++) Frame(s);
            Assert.False(p.IsInvincible);

            // With a shield a crash only takes the shield: crashes, rhythm and focus stay, yet
            // crash invincibility still starts.
            Give(s, PT.Shield);
            float r = p.Rythm, c = p.Concentration;
            Hit(s);
            Assert.False(p.Shielded);
            Assert.Equal((1u, r, c), (p.Crashes, p.Rythm, p.Concentration));
            Assert.Equal(1500, p.InvincibleTimeLeft);

            bool reduced = false, overwritten = false;
            // Each round refills rhythm, presses A every 6 frames (100 ms) for 96 frames so the
            // last invincibility is over, then crashes; focus drops 0.33 per crash until it is
            // below 0.33, which ends the loop.
            for (int n = 0; n < 15 && !overwritten; n++)
            {
                Give(s, PT.PerfectRythm);
                for (int i = 0; i < 96; i++) Frame(s, i % 6 == 0 ? A : 0);
                Assert.False(p.IsInvincible);
                r = p.Rythm; c = p.Concentration;
                Hit(s);
                // Below 0.33 focus, rhythm is set, not reduced, to half the shortfall: c = 0.1
                // leaves rhythm (0.33 − 0.1) × 0.5 = 0.115 and focus 0.
                if (c < 0.33f)
                {
                    overwritten = true;
                    Assert.Equal((0.33f - c) * 0.5f, p.Rythm, 5);
                    Assert.Equal(0f, p.Concentration);
                }
                else
                {
                    reduced = true;
                    Assert.Equal(r - 0.33f, p.Rythm, 5);
                    Assert.Equal(c - 0.33f, p.Concentration, 5);
                }
                Assert.Equal(1500, p.InvincibleTimeLeft);
                r = p.Rythm;
                // A hit during crash invincibility changes nothing.
                Hit(s);
                Assert.Equal(r, p.Rythm);
                // 89 frames ≈ 1483 ms, still under 1500, so invincibility must hold.
                for (int i = 0; i < 89; i++) Frame(s);
                Assert.True(p.IsInvincible);
            }
            Assert.True(reduced && overwritten);

            Give(s, PT.ExtraMultiplier);
            // With no presses rhythm drains to 0, the runner dies and the stage finishes.
            for (int i = 0; i < 1200 && !p.IsDead; i++) Frame(s);
            Assert.True(p.IsDead);
            Assert.Equal(0f, p.Rythm);
            Assert.True(s.IsFinished);
        }

        [Fact]
        public void RhythmPressesNeed80MsSpacingAndAre590AMinuteAtMost()
        {
            Stage s = Start();
            Player p = s.Player;
            // rec is what a well-spaced press adds; a badly spaced one takes the same amount away.
            float rec = ShopManager.Instance.RythmRecovery;
            // The passive loss over the frame just run: the current level's minimum loss speed
            // times the frame length.
            float Drain() => GameGlobals.MinRythmLossSpeed(s.HazardsManager.CurrentLevel) * s.Timer.LastIntervalSeconds;
            void Press(int gap, float sign, int clocks = 1)
            {
                for (int i = 0; i < gap; i++) Frame(s, 0, clocks);
                float before = p.Rythm;
                Frame(s, A, clocks);
                // Expected: rhythm before the press, less one frame's drain, plus or minus rec,
                // capped at MaxRythm.
                Assert.Equal(Math.Min(p.MaxRythm, before - Drain() + sign * rec), p.Rythm, 5);
            }

            for (int i = 0; i < 30; i++) Frame(s);
            Press(0, +1);
            Press(3, -1); // 67 ms after the last press
            // 4 idle frames + the press frame = 5 × 16.7 ≈ 83 ms, past 80, so it earns rhythm.
            Press(4, +1); // 83 ms
            while (p.PressedButtons < 589) Press(1, +1, 3); // 100 ms apart on the engine clock
            Assert.Equal(p.MaxRythm, p.Rythm);
            // The press that brings the count to 590 within the minute costs rhythm although well
            // spaced; it is still counted.
            Press(1, -1, 3);
            Assert.Equal(590u, p.PressedButtons);

            s.Pause();
            // 3700 clocks ≈ 61.7 s spent paused.
            Frame(s, 0, 3700);
            s.Resume();
            Frame(s, A);
            // The press right after Resume is unchecked and only sets spacing; the checked one 6
            // frames (100 ms) later must earn rhythm again after the pause.
            Press(5, +1);
        }

        [Fact]
        public void JumpDoubleJumpDuckAndSlideKeepTheirTimesAndSizes()
        {
            Stage s = Start();
            Player p = s.Player;
            float top;

            // A jump lasts about 40 frames (651–667 ms) and peaks at 0.85.
            Frame(s, X);
            Assert.Equal(State.Jumping, p.State);
            Assert.InRange(Lasts(s, State.Jumping, out top), 651, 667);
            Assert.Equal(0.85f, top, 4);
            Assert.Equal((State.Running, 0f, GameGlobals.PlayerSize), (p.State, p.Position.Y, p.Size));

            // X, an idle frame, then X again: a press while jumping gives a double jump, which
            // starts at 0.85 with its own size and peaks 1 higher.
            Frame(s, X);
            Frame(s);
            Frame(s, X);
            Assert.Equal((State.DoubleJump, 0.85f, GameGlobals.DoubleJumpPlayerSize), (p.State, p.Position.Y, p.Size));
            Assert.InRange(Lasts(s, State.DoubleJump, out top), 801, 817);
            Assert.Equal(1.85f, top, 4);
            Assert.Equal((State.Running, 0f, GameGlobals.PlayerSize), (p.State, p.Position.Y, p.Size));

            Frame(s, X);
            for (int i = 0; i < 27; i++) Frame(s);
            Frame(s, X); // 467 ms in: too late for a double jump
            Assert.Equal(State.Jumping, p.State);
            // Lasts here only lets the late jump land before the duck checks.
            Lasts(s, State.Jumping, out top);

            // A duck lasts about 600 ms with the duck size.
            Frame(s, B);
            Assert.Equal((State.Ducking, GameGlobals.DuckPlayerSize), (p.State, p.Size));
            Assert.InRange(Lasts(s, State.Ducking, out top), 601, 617);
            Assert.Equal((State.Running, GameGlobals.PlayerSize), (p.State, p.Size));

            // A second B while ducking turns it into a slide of about 800 ms.
            Frame(s, B);
            Frame(s);
            Frame(s, B);
            Assert.Equal((State.Sliding, GameGlobals.SlidePlayerSize), (p.State, p.Size));
            Assert.InRange(Lasts(s, State.Sliding, out top), 801, 817);
            Assert.Equal((State.Running, GameGlobals.PlayerSize), (p.State, p.Size));

            Frame(s, B);
            Frame(s);
            Frame(s, B);
            Frame(s, X); // a jump cuts a slide short
            Assert.Equal((State.Jumping, GameGlobals.PlayerSize), (p.State, p.Size));
        }

        [Fact]
        public void SpellsNeedFullMagicAndTheLeftTriggerWins()
        {
            Stage s = Start();
            Player p = s.Player;
            var spells = new List<Player.SpellType>();
            int fills = 0;
            p.OnSpellUsed += (pl, t) => spells.Add(t);
            p.OnMagicFill += pl => fills++;
            // Presses A every 8 frames to keep rhythm and tries both triggers on frames 4 mod 8
            // while magic is short, so a spell cast early would show in spells; returns frames
            // until the next fill event, giving up at 5000.
            int FillFrames()
            {
                int n = 0, wanted = fills + 1;
                for (; fills < wanted && n < 5000; n++) Frame(s, (n % 8 == 0 ? A : 0) | (n % 8 == 4 && p.Magic < 0.99f ? LT | RT : 0));
                return n;
            }

            // A fill takes about 60 / MagicRecoveryRate frames, that is 1 / rate seconds at 60
            // fps, allowing two frames early or one late.
            Assert.InRange(FillFrames(), 60 / ShopManager.Instance.MagicRecoveryRate - 2, 60 / ShopManager.Instance.MagicRecoveryRate + 1);
            Assert.Empty(spells);
            float m = p.Multiplier;
            // Both triggers at full magic cast FastCombo, the left trigger's spell, and empty
            // magic; the +1 multiplier shows a frame later.
            Frame(s, LT | RT);
            Assert.Equal(0f, p.Magic);
            Frame(s);
            Assert.InRange(p.Multiplier - m, 1f, 1.01f);

            FillFrames();
            // The crash lowers rhythm and focus so Regenerate's refill shows: rhythm to max and
            // focus +0.25, capped.
            Hit(s);
            float c = p.Concentration;
            Frame(s, RT);
            Assert.Equal(p.MaxRythm, p.Rythm);
            Assert.Equal(Math.Min(p.MaxConcentration, c + 0.25f), p.Concentration, 2);
            Assert.Equal(new[] { Player.SpellType.FastCombo, Player.SpellType.Regenerate }, spells);
        }

        [Fact]
        public void PowerUpsTakeEffect()
        {
            Stage s = Start();
            Player p = s.Player;
            int level = ShopManager.Instance.PowerUpLevel;
            ArcadeScoreManager score = ((ArcadeGameData)GameManager.CurrentGame).Score;

            long before = score.CurrentScore;
            // Extra score is added at once, sized by the shop's power-up level.
            Give(s, PT.ExtraScore);
            Assert.Equal(before + GameGlobals.ExtraScoreBonus(level), score.CurrentScore);

            float m = p.Multiplier;
            // The +5 multiplier shows after one frame.
            Give(s, PT.ExtraMultiplier);
            Frame(s);
            Assert.InRange(p.Multiplier - m, 5f, 5.01f);

            // Perfect rhythm ends the extra multiplier and holds rhythm unchanged over 60 frames.
            Give(s, PT.PerfectRythm);
            Assert.False(p.IsExtraMultiplier);
            float r = p.Rythm;
            for (int i = 0; i < 60; i++) Frame(s);
            Assert.Equal(r, p.Rythm);

            // Power-up invulnerability is not crash invulnerability and lasts
            // InvincibilityDuration(level) ms; a hit during it leaves crashes and rhythm alone.
            Give(s, PT.Invulnerability);
            Assert.Equal((true, false), (p.IsInvincible, p.InvulnerabilityDueToCrash));
            Assert.Equal(GameGlobals.InvincibilityDuration(level), p.InvincibleTimeLeft);
            Hit(s);
            Assert.Equal((0u, r), (p.Crashes, p.Rythm));

            // Frames enough to outlast the duration (ms × 60 / 1000, plus one), pressing A every 8
            // frames; the hit afterwards lowers focus so recovery has room.
            for (int i = 0; i < GameGlobals.InvincibilityDuration(level) * 60 / 1000 + 1; i++) Frame(s, i % 8 == 0 ? A : 0);
            Hit(s);
            Give(s, PT.RecoverConcentration);
            float c = p.Concentration;
            for (int i = 0; i < 60; i++) Frame(s);
            // Recovery runs at four times the shop's focus recovery: 4 × FocusRecovery × frame
            // length × 60 frames.
            Assert.Equal(c + 4 * ShopManager.Instance.FocusRecovery * s.Timer.LastIntervalSeconds * 60, p.Concentration, 3);
        }

        [Fact]
        public void PatternsSpawn15AheadAndEntitiesGo5Behind()
        {
            Stage s = Start();
            Player p = s.Player;
            Give(s, PT.PerfectRythm);
            var pattern = new HazardPattern();
            pattern.addBonus(Bonus.BonusTypes.High, 3f);
            pattern.addHazard(HT.Wall, 5f);
            pattern.addPowerUp(PT.Shield, 7f);
            pattern.setSize(10f, 1);
            float width = s.CurrentWidth;
            // Each entry lands at its offset + the stage's current width + 15, e.g. the wall at 5
            // + width + 15; the width then grows by the pattern's 10.
            s.SpawnPattern(pattern);
            Bonus b = s.Bonuses.Last();
            Hazard h = s.Hazards.Last();
            PowerUp u = s.PowerUps.Last();
            Assert.Equal(new Vector2(3f + width + 15f, GameGlobals.HighBonusHeight), b.Position);
            Assert.Equal(new Vector2(5f + width + 15f, GameGlobals.HazardHeight(HT.Wall)), h.Position);
            Assert.Equal(new Vector2(7f + width + 15f, GameGlobals.PowerUpHeight), u.Position);
            Assert.Equal(width + 10f, s.CurrentWidth);

            // The bonus stays while the runner is at most 5 past it, survives one more frame and
            // is released to the pool the frame after.
            while (p.Position.X - 5f <= b.Position.X)
            {
                Frame(s);
                Assert.Contains(b, s.Bonuses);
            }
            Frame(s);
            Assert.Contains(b, s.Bonuses);
            Frame(s);
            Assert.DoesNotContain(b, s.Bonuses);
            Assert.True(b.Released);
        }

        [Fact]
        public void ShurikenBreaksTheFirstWallInRangeAndAStrongWallTakes20()
        {
            Stage s = Start();
            Player p = s.Player;
            int thrown = 0;
            var hits = new List<(Hazard, bool)>();
            p.OnThrowShuriken += pl => thrown++;
            s.OnShurikenHit += (st, h, hit) => hits.Add((h, hit));
            // The log at 6 is nearer but not a wall, so the throw passes it; the wall at 30 must
            // stay.
            Place(s, HT.FloatingLog, 6f);
            Hazard far = Place(s, HT.Wall, 30f);
            Hazard wall = Place(s, HT.Wall, 8f);

            // One throw hits the wall at 8 at once and reports a hit; the wall leaves the list the
            // next frame.
            Frame(s, Y);
            Assert.Equal(1, thrown);
            Assert.Equal((wall, true), hits.Single());
            Frame(s);
            Assert.DoesNotContain(wall, s.Hazards);
            Frame(s, Y);          // 33 ms after the last press
            Frame(s);
            Frame(s);
            // Still refused though 83 ms after the throw, so a refused press also restarts the
            // wait.
            Frame(s, Y);          // 50 ms after the blocked one
            Assert.Equal(1, thrown);

            Hazard strong = Place(s, HT.StrongWall, 10f);
            // Called directly, skipping press spacing: the strong wall reports 19 non-breaking
            // hits and breaks on the 20th.
            for (int i = 0; i < 20; i++) s.ShurikenThrown();
            Assert.Equal(Enumerable.Repeat(false, 19).Append(true), hits.Skip(1).Select(x => x.Item2));
            Assert.All(hits.Skip(1), x => Assert.Same(strong, x.Item1));
            Frame(s);
            Assert.DoesNotContain(strong, s.Hazards);
            Assert.Contains(far, s.Hazards);
        }

        [Fact]
        public void LevelsGrowBy25AndSpeedBy1AndEveryFourthEndsAtAStrongWallThatSlowsTime()
        {
            Stage s = Start();
            Player p = s.Player;
            HazardsManager hm = s.HazardsManager;
            var camera = new GameCamera(s);
            var starts = new List<float> { hm.InitialDistance };
            var speeds = new List<float>();
            Hazard strong = null;
            int strongLevel = 0, throws = 0;
            int? powerUpsAtWall = null;
            bool powerUpWithWall = false, wallGone = false;
            float minScale = 1f, wallEnd = 0f, wallAt = 0f;
            // Records each new level's start distance and the speed on passing the last.
            s.OnLevelPassed += st => { starts.Add(hm.InitialDistance); speeds.Add(p.Speed.X); };
            s.OnHazardSpawn += (st, h) =>
            {
                if (h == strong) wallGone = true;   // the broken wall's object comes back from the pool
                if (h.HazardType != HT.StrongWall) return;
                // wallEnd is where the current level ends, to check the wall sits there.
                strong = h; wallAt = h.Position.X; strongLevel = (int)hm.CurrentLevel; wallEnd = hm.InitialDistance + hm.DistanceToAdvance;
                powerUpsAtWall = st.PowerUps.Count();
            };
            p.OnThrowShuriken += pl => throws++;

            // Runs to level 5 or 8000 frames (about 133 s), pressing A every 8 frames and throwing
            // every 6 frames while the strong wall is within 7.5.
            for (int n = 0; hm.CurrentLevel < 5 && n < 8000; n++)
            {
                bool wall = strong != null && !strong.Released && !wallGone;
                bool nearWall = wall && strong.Position.X - p.Position.X <= 7.5f;
                Frame(s, (n % 8 == 0 ? A : 0) | (nearWall && n % 6 == 0 ? Y : 0));
                camera.Update();
                minScale = Math.Min(minScale, s.TimeScale);
                bool inRange = wall && strong.Position.X >= p.Position.X && strong.Position.X <= p.Position.X + 7.5f;
                // Time slows only while a standing strong wall is ahead within 7.5; before any
                // strong wall it must stay at 1.
                if (strong == null || wall) Assert.Equal(inRange, s.TimeScale < 1f);
                // Counted one frame after the wall spawned, to see a power-up came with it.
                if (powerUpsAtWall != null) { powerUpWithWall = s.PowerUps.Count() > powerUpsAtWall; powerUpsAtWall = null; }
            }

            Assert.Equal(5u, hm.CurrentLevel);
            for (int level = 1; level <= 4; level++)
            {
                // Level n spans 75 + 25n, e.g. 125 for level 2, with 0.2 slack.
                Assert.InRange(starts[level] - starts[level - 1], 75 + 25 * level, 75 + 25 * level + 0.2f);
                // Speed on passing level n is 4 + n, e.g. 6 after level 2.
                Assert.InRange(speeds[level - 1], 4 + level - 0.05f, 4 + level);
            }
            Assert.Equal(4, strongLevel);
            Assert.Equal(wallEnd, wallAt, 3);
            Assert.True(powerUpWithWall);
            // The lowest time scale is about 0.25 / 1.6 ≈ 0.156.
            Assert.InRange(minScale, 0.25f / 1.6f - 0.001f, 0.25f / 1.6f + 0.01f);
            // Exactly 20 throws and no crash: the wall fell to shurikens alone.
            Assert.Equal(20, throws);
            Assert.Equal(0u, p.Crashes);
        }
    }
}
