/*
 * Models the running player entity: each frame Update pulls its speed toward the hazards manager's
 * player speed and, while the stage is playable, drains and refills the rythm and concentration
 * meters, steps a state machine for running, jumping, double jumping, ducking, sliding and death
 * from gamepad input, then updates the score multiplier, shuriken throws and magic spells. Physics
 * contacts with bonuses, hazards and power-ups are forwarded to the Stage, and the public Crashed
 * method applies the crash penalties. Timed effects are stored as start times and compared with
 * Stage.Timer.TotalTime, so starting one just records the current time. The Resize and SetYPos
 * helpers keep the collision polygon anchored at the body position, which acts as the player's
 * feet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FarseerPhysics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerPhysics.Factories;
using Quasar.Input;
using Microsoft.Xna.Framework.Input;
using Quasar.Global;
using Microsoft.Xna.Framework.Content;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Collision.Shapes;
using AvatarNinja2.Config;
using AvatarNinja2.Logic.Mode.Arcade;

namespace AvatarNinja2.Logic.Stage.Entities
{
    class Player : Entity
    {
        public float Multiplier
        {
            get
            {
                return multiplier;
            }
        }

        //Multiplier controlling fields.
        private float multiplier = 1;
        /// <summary>
        /// Starting at minus the duration makes start + duration equal 0, so IsInvincible is false
        /// until SetInvincible is called, as long as the stage clock is not below zero.
        /// </summary>
        private long invincibleStart = -GameGlobals.InvincibilityDuration(ShopManager.Instance.PowerUpLevel); //infinitely in the past
        private long lastCrash = -GameGlobals.InvincibilityDuration(ShopManager.Instance.PowerUpLevel);
        /// <summary>
        /// These start times use the same offset, so the power-ups read as expired; EndPowerUps
        /// puts them back to these values.
        /// </summary>
        private long lastPerfectRythm = -GameGlobals.PerfectRythmDuration(ShopManager.Instance.PowerUpLevel);
        private long lastRecoverConcentration = -GameGlobals.RecoverConcentrationDuration(ShopManager.Instance.PowerUpLevel);

        /// <summary>
        /// Placeholders only; the constructor replaces both with the shop's maximum lengths.
        /// </summary>
        private float rythm = 1.0f;
        private float concentration = 1.0f;
        /// <summary>
        /// Compared with Timer.DefaultTimer, not the stage timer, so the first A press always
        /// passes the interval check.
        /// </summary>
        private long lastButtonPress = -GameGlobals.MinButtonPressInterval; //long enough time ago
        private long lastShurikenPress = -GameGlobals.MinButtonPressInterval;
        /// <summary>
        /// Timestamps of recent A presses, used by UpdateRythm to limit presses per minute; the
        /// argument is only the starting capacity.
        /// </summary>
        private Queue<long> buttonPresses = new Queue<long>(GameGlobals.MaxPressesPerMinute);

        /// <summary>
        /// Subscribers are notified synchronously from the method that changes the state, so a
        /// handler sees the new state already set.
        /// </summary>
        public event Action<Player> OnJump;
        public event Action<Player> OnLand;
        public event Action<Player> OnDuck;
        public event Action<Player> OnLostShield;
        public event Action<Player, Hazard> OnCrash;
        public event Action<Player> OnMagicFill;
        public event Action<Player> OnThrowShuriken;
        public event Action<Player> OnDoubleJump;
        public event Action<Player, SpellType> OnSpellUsed;
        public event Action<Player> OnSlide;
        public event Action<Player> OnDie;

        public PlayerIndex Owner
        {
            get
            {
                return owner;
            }
        }

        public long LastCrash
        {
            get
            {
                return lastCrash;
            }
        }

        public uint Crashes
        {
            get
            {
                return crashes;
            }
        }

        /// <summary>
        /// The window length depends on how invincibility began: a crash uses
        /// CrashInvincibilityDuration, and anything else uses the power-up duration for the current
        /// shop level.
        /// </summary>
        public bool IsInvincible
        {
            get
            {
                return invincibleStart + (this.invulnerabilityDueToCrash ? GameGlobals.CrashInvincibilityDuration : GameGlobals.InvincibilityDuration(ShopManager.Instance.PowerUpLevel)) > this.Stage.Timer.TotalTime;
            }
        }

        public bool IsDead
        {
            get
            {
                return state == PlayerState.Dead;
            }
        }

        /// <summary>
        /// Negative once the window has passed; callers should check IsInvincible first.
        /// </summary>
        public long InvincibleTimeLeft
        {
            get
            {
                return invincibleStart + (this.invulnerabilityDueToCrash ? GameGlobals.CrashInvincibilityDuration : GameGlobals.InvincibilityDuration(ShopManager.Instance.PowerUpLevel)) - this.Stage.Timer.TotalTime;
            }
        }

        public bool InvulnerabilityDueToCrash
        {
            get
            {
                return invulnerabilityDueToCrash;
            }       
        }

        public long LastPerfectRythm
        {
            get
            {
                return lastPerfectRythm;
            }
        }

        public bool IsPerfectRythm
        {
            get
            {
                return lastPerfectRythm + GameGlobals.PerfectRythmDuration(ShopManager.Instance.PowerUpLevel) > this.Stage.Timer.TotalTime;
            }
        }

        public long PerfectRythmTimeLeft
        {
            get
            {
                return lastPerfectRythm + GameGlobals.PerfectRythmDuration(ShopManager.Instance.PowerUpLevel) - this.Stage.Timer.TotalTime;
            }
        }

        public long LastRecoverConcentration
        {
            get
            {
                return lastRecoverConcentration;
            }
        }

        public bool IsRecoveringConcentration
        {
            get
            {
                return lastRecoverConcentration + GameGlobals.RecoverConcentrationDuration(ShopManager.Instance.PowerUpLevel) > this.Stage.Timer.TotalTime;
            }
        }

        public long RecoverConcentrationTimeLeft
        {
            get
            {
                return lastRecoverConcentration + GameGlobals.RecoverConcentrationDuration(ShopManager.Instance.PowerUpLevel) - this.Stage.Timer.TotalTime;
            }
        }

        public bool Shielded
        {
            get
            {
                return shielded;
            }
        }

        /// <summary>
        /// A fixed threshold, not a share of MaxRythm, so how early this warns depends on the
        /// shop's rythm length.
        /// </summary>
        public bool IsInDanger
        {
            get
            {
                return rythm <= 0.5f;
            }
        }

        public uint PressedButtons
        {
            get
            {
                return pressedButtons;
            }
        }

        public float Rythm
        {
            get
            {
                return rythm;
            }
        }
        
        public float MaxRythm
        {
            get
            {
                return ShopManager.Instance.RythmLength;
            }
        }

        public float Concentration
        {
            get
            {
                return concentration;
            }
        }

        public float MaxConcentration
        {
            get
            {
                return ShopManager.Instance.FocusLength;
            }
        }

        public float Magic
        {
            get
            {
                return magic;
            }
        }

        /// <summary>
        /// Exact equality works because UpdateMagic clamps magic to exactly 1 when full.
        /// </summary>
        public bool IsMagicAvailable
        {
            get
            {
                return magic == 1;
            }
        }

        public long LastSpell
        {
            get
            {
                return lastSpell;
            }
        }

        public PlayerState State
        {
            get
            {
                return state;
            }
        }

        public bool IsJumping
        {
            get
            {
                return state == PlayerState.Jumping || state == PlayerState.DoubleJump;
            }
        }

        public bool IsRunning
        {
            get
            {
                return state == PlayerState.Running;
            }
        }


        private PlayerIndex owner;

        /// <summary>
        /// Distance run since the last real crash, weighted by rythm; it is the only input to the
        /// base multiplier and is reset to zero by Crashed.
        /// </summary>
        private float distanceAlive;

        private uint crashes;

        /// <summary>
        /// Chooses which duration IsInvincible and InvincibleTimeLeft use for the current window.
        /// </summary>
        private bool invulnerabilityDueToCrash;

        private bool shielded;

        private uint pressedButtons;

        /// <summary>
        /// Kept in the range 0 to 1; spells need it to be exactly 1 and set it back to 0.
        /// </summary>
        private float magic;
        private long lastSpell;

        private PlayerState state;
        /// <summary>
        /// Stage time when the current jump, double jump, duck or slide began; the Update state
        /// machine measures elapsed time from it.
        /// </summary>
        private long actionStart;

        private DefaultXboxGamepadGroup inputGroup;

        /// <summary>
        /// Both meters start full at the shop lengths. The input group made here belongs to this
        /// player and is removed in Dispose.
        /// </summary>
        public Player(Stage stage, PlayerIndex owner) : base(stage, GameGlobals.PlayerSize)
        {
            this.owner = owner;

            SetSpeed(GameGlobals.InitialPlayerSpeed);

            this.concentration = ShopManager.Instance.FocusLength;
            this.rythm = ShopManager.Instance.RythmLength;

            inputGroup = InputManager.Instance.CreateXboxGamepadGroup(owner);
        }

        void SetSpeed(float speed)
        {
            entityBody.LinearVelocity = new Vector2(speed, 0f);
        }

        /// <summary>
        /// Resize runs after the base setup so the fixture polygon has its bottom edge at the body
        /// origin. Gravity is off because vertical position is set directly by SetYPos and never
        /// simulated.
        /// </summary>
        protected override void InitPhysics(World world, Vector2 size)
        {
            base.InitPhysics(world, size);

            Resize(size);

            Body.IgnoreGravity = true;

            Body.Position = new Vector2(0f, 0f);

            Fixture.OnCollision += OnCollision;
        }

        /// <summary>
        /// Only the fixture's UserData type decides the handling. Returning true keeps the Farseer
        /// contact enabled, and any other fixture returns false, which disables the contact.
        /// </summary>
        bool OnCollision(Fixture f1, Fixture f2, FarseerPhysics.Dynamics.Contacts.Contact contact)
        {
            if (f2.UserData is Bonus)
            {
                Bonus b = (Bonus)f2.UserData;
                this.Stage.GotBonus(b);
                return true;
            }
            else if (f2.UserData is Hazard)
            {
                Hazard h = (Hazard)f2.UserData;
                this.Stage.Crashed(h);
                return true;
            }
            else if (f2.UserData is PowerUp)
            {
                PowerUp p = (PowerUp)f2.UserData;
                this.Stage.GotPowerUp(p);
                return true;
            }
            return false;
        }

        /// <summary>
        /// SetInvincible runs before the shield check, so a shielded hit still starts crash
        /// invincibility while consuming the shield and skipping every penalty below.
        /// </summary>
        public void Crashed(Hazard hazard)
        {
            if (this.IsInvincible)
            {
                return;
            }

            SetInvincible(true);
            if (Shielded)
            {
                shielded = false;
                OnLostShield?.Invoke(this);
                return;
            }

            // A real crash resets the combo distance, so the multiplier drops back to 1 on the
            // next UpdateMultiplier unless an extra multiplier is active.
            lastCrash = this.Stage.Timer.TotalTime;
            distanceAlive = 0;
            crashes++;
            rythm = Math.Max(0, rythm - GameGlobals.CrashRythmLoss);

            // Concentration is drained by a fixed amount; when less than that remains it is set to
            // zero and rythm is recomputed from the shortfall.
            if (concentration < GameGlobals.CrashConcentrationLoss)
            {
                rythm = Math.Max(0, (GameGlobals.CrashConcentrationLoss - concentration) * GameGlobals.CrashEmptyConcentrationLossFactor);
                concentration = 0f;
            }
            else
            {
                concentration -= GameGlobals.CrashConcentrationLoss;
            }

            if (GameConfig.VibrationEnabled)
            {
                Gamepad.Instance(owner).vibrateFor(0.6f, 0.6f, 500);
            }

            OnCrash?.Invoke(this, hazard);

            // Math.Max above clamps rythm to exactly 0, so this equality detects an emptied meter.
            if (rythm == 0)
            {
                Die();
            }
        }

        /// <summary>
        /// Only changes state and raises OnDie; the Dead case in Update then does nothing for
        /// movement.
        /// </summary>
        private void Die()
        {
            state = PlayerState.Dead;

            OnDie?.Invoke(this);
        }

        /// <summary>
        /// Restarts the window from now even if one is already running, so the durations do not
        /// stack.
        /// </summary>
        public void SetInvincible(bool dueToCrash)
        {
            invulnerabilityDueToCrash = dueToCrash;
            invincibleStart = this.Stage.Timer.TotalTime;
        }

        public void SetShielded()
        {
            shielded = true;
        }

        /// <summary>
        /// EndPowerUps first keeps at most one of perfect rythm, concentration recovery and extra
        /// multiplier active; shield and invincibility are not touched.
        /// </summary>
        public void StartPerfectRythm()
        {
            this.EndPowerUps();
            lastPerfectRythm = this.Stage.Timer.TotalTime;
        }

        public void StartRecoverConcentration()
        {
            this.EndPowerUps();
            lastRecoverConcentration = this.Stage.Timer.TotalTime;
        }

        public override void Update()
        {
            //update speed:
            float newSpeed = GameMath.Damping(Speed.X, Stage.HazardsManager.PlayerSpeed, 0.8f, Stage.Timer.LastIntervalSeconds);
            SetSpeed(newSpeed);

            // Speed and rotation are updated every frame, but input, meters and spells are
            // processed only while the stage reports a playable state.
            if (Stage.IsInPlayableState)
            {
                UpdateRythm();

                long time = this.Stage.Timer.TotalTime;
                switch (state)
                {
                    case PlayerState.Jumping:
                        {
                            // The landing check comes first, so an X press after JumpTime cannot
                            // start a double jump; inside DoubleJumpChanceTime an X press switches
                            // to the double jump.
                            if (time - actionStart > GameGlobals.JumpTime)
                            {
                                this.EndJump();
                            }
                            else if (time - actionStart < GameGlobals.DoubleJumpChanceTime && inputGroup.ButtonX())
                            {
                                this.DoubleJump();
                            }
                            else
                            {
                                this.SetJumpPosition((time - actionStart) / (float)GameGlobals.JumpTime, false);
                            }

                            break;
                        }

                    case PlayerState.DoubleJump:
                        {
                            // A double jump cannot chain again; it only lands after
                            // DoubleJumpTime.
                            if (time - actionStart > GameGlobals.DoubleJumpTime)
                            {
                                EndJump();
                            }
                            else
                            {
                                this.SetJumpPosition((time - actionStart) / (float)GameGlobals.DoubleJumpTime, true);
                            }
                            break;
                        }

                    case PlayerState.Ducking:
                        {
                            // Jumping takes priority over ducking. A B press during a duck turns
                            // it into a slide, and once DuckTime passes EndDuck runs and CheckDuck
                            // starts a new duck right away if ButtonBState is still true.
                            if (!this.CheckJump())
                            {
                                if (inputGroup.ButtonB())
                                {
                                    this.Slide();
                                }
                                else if (time - actionStart > GameGlobals.DuckTime)
                                {
                                    this.EndDuck();
                                    this.CheckDuck();
                                }
                            }
                            break;
                        }

                    case PlayerState.Sliding:
                        {
                            // A slide is not cut short by releasing B; it runs its full SlideTime
                            // unless a jump starts.
                            if (!this.CheckJump() && time - actionStart > GameGlobals.SlideTime)
                            {
                                this.EndDuck();
                                this.CheckDuck();
                            }
                            break;
                        }

                    case PlayerState.Running:
                        {
                            if (!this.CheckJump())
                            {
                                this.CheckDuck();
                            }
                            break;
                        }

                    case PlayerState.Dead:
                        {
                            break;
                        }
                }

                UpdateMultiplier();
                UpdateShuriken();
                UpdateMagic();

            }

            // Clearing rotation every frame keeps the body upright after contacts push it.
            Body.Rotation = 0f;
            Body.AngularVelocity = 0f;

            base.Update();
        }

        public bool IsDuck
        {
            get
            {
                return state == PlayerState.Ducking;
            }
        }

        public enum PlayerState
        {
            Running,
            Jumping,
            DoubleJump,
            Ducking,
            Sliding,
            Dead
        }

        //Returns the current size of the player
        public Vector2 CurrentSize
        {
            get
            {
                // Only the Ducking state yields DuckPlayerSize; every other state yields
                // PlayerSize.
                if(!IsDuck)
                {
                    return GameGlobals.PlayerSize;
                }
                else
                {
                    return GameGlobals.DuckPlayerSize;
                }
            }
        }

        private void SetYPos(float y)
        {
            // Only the vertical position is overwritten; horizontal position still comes from the
            // physics velocity.
            Body.Position = new Vector2(Body.Position.X, y);
        }

        private void UpdateMultiplier()
        {
            // Distance gains a rythm weight, interpolated from 1 toward RythmScoreMultiplierFactor
            // by the current rythm.
            distanceAlive += Speed.X * this.Stage.Timer.LastIntervalSeconds * GameMath.Interpolate(1f, GameGlobals.RythmScoreMultiplierFactor, this.Rythm);
            // Worked example: with ComboDistance 100, ComboRate 0.5 and distanceAlive 300, the
            // multiplier is 1 + 3 * 0.5 = 2.5, before any extra multiplier bonus is added.
            multiplier = 1 + distanceAlive / GameGlobals.ComboDistance * ShopManager.Instance.ComboRate;
            if (IsExtraMultiplier)
            {
                multiplier += GameGlobals.ExtraMultiplierBonus;
            }
        }

        /// <summary>
        /// Magic fills at MagicRecoveryRate per second up to 1, and OnMagicFill fires only on the
        /// frame it first reaches 1. When full, the left trigger is checked before the right, so
        /// pressing both casts the combo spell.
        /// </summary>
        private void UpdateMagic()
        {
            float newMagic = GameMath.Clamp(0f, 1f, magic + ShopManager.Instance.MagicRecoveryRate * this.Stage.Timer.LastIntervalSeconds);

            if (OnMagicFill != null && magic != 1 && newMagic == 1)
            {
                OnMagicFill(this);
            }

            magic = newMagic;

            if (magic == 1)
            {
                if (inputGroup.LeftTrigger())
                {
                    this.PerformExtraComboSpell();
                    magic = 0;
                }
                else if (inputGroup.RightTrigger())
                {
                    this.Regenerate();
                    magic = 0;
                }
            }
        }

        /// <summary>
        /// Adding ExtraComboSpellFactor * ComboDistance / ComboRate raises the multiplier by
        /// exactly ExtraComboSpellFactor, since UpdateMultiplier divides by ComboDistance and
        /// multiplies by ComboRate. A factor of 2 turns 2.5 into 4.5 until the next crash.
        /// </summary>
        private void PerformExtraComboSpell()
        {
            distanceAlive += GameGlobals.ExtraComboSpellFactor * (GameGlobals.ComboDistance / ShopManager.Instance.ComboRate);
            lastSpell = this.Stage.Timer.TotalTime;
            OnSpellUsed?.Invoke(this, SpellType.FastCombo);
        }

        /// <summary>
        /// Rythm is filled completely, while concentration gains only a fixed amount capped at its
        /// maximum.
        /// </summary>
        private void Regenerate()
        {
            rythm = this.MaxRythm;
            concentration = Math.Min(this.MaxConcentration, concentration + GameGlobals.RegenerationSpellConcentrationRecover);
            lastSpell = this.Stage.Timer.TotalTime;
            OnSpellUsed?.Invoke(this, SpellType.Regenerate);
        }

        /// <summary>
        /// lastShurikenPress is updated on every Y press, including rejected ones, so pressing
        /// faster than MinButtonPressInterval keeps blocking throws. It uses the default timer, not
        /// the stage timer.
        /// </summary>
        private void UpdateShuriken()
        {
            if (inputGroup.ButtonY())
            {
                if (Timer.DefaultTimer.TimeSince(lastShurikenPress) > GameGlobals.MinButtonPressInterval)
                {
                    OnThrowShuriken?.Invoke(this);
                    this.Stage.ShurikenThrown();
                }

                lastShurikenPress = Timer.DefaultTimer.TotalTime;
            }
        }

        /// <summary>
        /// Called from every grounded state. It ends any duck or slide first so the fixture is back
        /// to full size, and returning true tells the caller to skip its duck and timeout checks
        /// this frame.
        /// </summary>
        private bool CheckJump()
        {
            if (inputGroup.ButtonXState())
            {
                if (state == PlayerState.Ducking || state == PlayerState.Sliding)
                {
                    this.EndDuck();
                }
                this.SetYPos(0);
                state = PlayerState.Jumping;
                actionStart = this.Stage.Timer.TotalTime;
                OnJump?.Invoke(this);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Progress runs from 0 to 1. For a single jump the 1.2 scale and cap give a flat top: at
        /// progress 0.5, 1.2 * JumpHeight is capped to JumpHeight, and the cap holds while sin is
        /// at least 1/1.2, about progress 0.31 to 0.69.
        /// </summary>
        private void SetJumpPosition(float progress, bool isDouble)
        {
            if (isDouble)
            {
                if (progress < 0.5f)
                {
                    // The first half adds an unscaled sine offset above JumpHeight. At progress
                    // 0.5 the else branch runs, and from there the arc follows 1.1 * sin *
                    // DoubleJumpHeight, so progress 0.75 gives about 0.78 * DoubleJumpHeight.
                    this.SetYPos(Math.Min(GameGlobals.DoubleJumpHeight, GameGlobals.JumpHeight + 1.2f * (float)Math.Sin(progress * Math.PI) * 1f));
                }
                else
                {
                    SetYPos(Math.Min(GameGlobals.DoubleJumpHeight, 1.1f * (float)Math.Sin(progress * Math.PI) * GameGlobals.DoubleJumpHeight));
                }
            }
            else
            {
                SetYPos(Math.Min(GameGlobals.JumpHeight, 1.2f * (float)Math.Sin(progress * Math.PI) * GameGlobals.JumpHeight));
            }
        }

        /// <summary>
        /// Restarting actionStart gives the double jump its own full DoubleJumpTime, starting from
        /// the single jump's peak height.
        /// </summary>
        private void DoubleJump()
        {
            this.SetYPos(GameGlobals.JumpHeight);
            state = PlayerState.DoubleJump;
            actionStart = this.Stage.Timer.TotalTime;
            OnDoubleJump?.Invoke(this);

            this.Resize(GameGlobals.DoubleJumpPlayerSize);
        }

        /// <summary>
        /// Landing always restores the standing size and ground height, whichever jump kind ended.
        /// </summary>
        private void EndJump()
        {
            this.Resize(GameGlobals.PlayerSize);
            state = PlayerState.Running;
            this.SetYPos(0f);
            OnLand?.Invoke(this);
        }

        private void Slide()
        {
            this.Resize(GameGlobals.SlidePlayerSize);
            state = PlayerState.Sliding;
            actionStart = this.Stage.Timer.TotalTime;
            OnSlide?.Invoke(this);
        }

        private bool CheckDuck()
        {
            if (inputGroup.ButtonBState())
            {
                this.Resize(GameGlobals.DuckPlayerSize);
                state = PlayerState.Ducking;
                actionStart = this.Stage.Timer.TotalTime;
                this.SetYPos(0f);
                OnDuck?.Invoke(this);
                return true;
            }
            return false;
        }

        /// <summary>
        /// The shape's vertices are rewritten in place rather than replacing the fixture. For size
        /// (1, 2) they become (-0.5, 0), (0.5, 0), (0.5, 2), (-0.5, 2), so the body position stays
        /// at the feet.
        /// </summary>
        private void Resize(Vector2 size)
        {
            Vector2 halfSize = size * 0.5f;

            var shape = (PolygonShape)Fixture.Shape;

            shape.Vertices[0] = new Vector2(-halfSize.X, 0);
            shape.Vertices[1] = new Vector2(halfSize.X, 0);
            shape.Vertices[2] = new Vector2(halfSize.X, size.Y);
            shape.Vertices[3] = new Vector2(-halfSize.X, size.Y);

            this.size = size;
        }

        /// <summary>
        /// Also used when a slide ends, since both leave the player running at standing size on the
        /// ground.
        /// </summary>
        private void EndDuck()
        {
            state = PlayerState.Running;
            
            this.Resize(GameGlobals.PlayerSize);

            this.SetYPos(0f);
        }
        
        /// <summary>
        /// Concentration, capped at 1, is the interpolation weight between the current level's
        /// maximum and minimum rythm loss speeds.
        /// </summary>
        private float RythmLossSpeed
        {
            get
            {
                return GameMath.Interpolate(GameGlobals.MaxRythmLossSpeed(Stage.HazardsManager.CurrentLevel), GameGlobals.MinRythmLossSpeed(Stage.HazardsManager.CurrentLevel), Math.Min(1f, concentration));
            }
        }

        /// <summary>
        /// Rythm drains every frame unless perfect rythm is active, and an A press adjusts it by
        /// RythmRecovery. A press counts as good only when enough time has passed since the last
        /// press and the one-minute count is under MaxPressesPerMinute; otherwise the same amount
        /// is subtracted.
        /// </summary>
        private void UpdateRythm()
        {
            float newRythm;

            if (IsPerfectRythm)
            {
                newRythm = this.rythm;
            }
            else
            {
                newRythm = this.rythm - RythmLossSpeed * Stage.Timer.LastIntervalSeconds;
            }

            if (inputGroup.ButtonA())
            {
                // Entries are pruned against the previous press time, not the current one, keeping
                // presses within 60000 of it as the window MaxPressesPerMinute is counted over.
                while (buttonPresses.Count > 0 && buttonPresses.Peek() + 60000 < lastButtonPress)
                {
                    buttonPresses.Dequeue();
                }


                long thisButtonTime = Timer.DefaultTimer.TotalTime;

                buttonPresses.Enqueue(thisButtonTime);

                if (Timer.DefaultTimer.TimeSince(lastButtonPress) > GameGlobals.MinButtonPressInterval && buttonPresses.Count < GameGlobals.MaxPressesPerMinute)
                {
                    pressedButtons++;

                    newRythm += ShopManager.Instance.RythmRecovery;
                }
                else
                {
                    // Bad presses are counted too, so PressedButtons totals every A press.
                    pressedButtons++;

                    newRythm -= ShopManager.Instance.RythmRecovery;
                }

                lastButtonPress = thisButtonTime;
            }

            // Example: with RythmRecovery 0.1, rythm 0.5 becomes 0.6 after a good press or 0.4
            // after a bad one, then is clamped to the range from 0 to RythmLength.
            this.rythm = GameMath.Clamp(0f, ShopManager.Instance.RythmLength, newRythm);

            // Concentration always refills at FocusRecovery per second, multiplied by
            // ExtraRecoverConcentrationFactor while the recovery power-up runs.
            float newConcentration = this.concentration + (this.IsRecoveringConcentration ? GameGlobals.ExtraRecoverConcentrationFactor : 1) * ShopManager.Instance.FocusRecovery * this.Stage.Timer.LastIntervalSeconds;

            this.concentration = GameMath.Clamp(0f, ShopManager.Instance.FocusLength, newConcentration);

            if (this.rythm == 0)
            {
                this.Die();
            }
        }

        public bool IsExtraMultiplier
        {
            get
            {
                return extraMultiplierStart + GameGlobals.ExtraMultiplierDuration(ShopManager.Instance.PowerUpLevel) > this.Stage.Timer.TotalTime;
            }
        }

        public long ExtraMultiplierTimeLeft
        {
            get
            {
                return extraMultiplierStart + GameGlobals.ExtraMultiplierDuration(ShopManager.Instance.PowerUpLevel) - this.Stage.Timer.TotalTime;
            }
        }

        /// <summary>
        /// Initialized to read as expired, like the other power-up start times.
        /// </summary>
        private long extraMultiplierStart = -GameGlobals.ExtraMultiplierDuration(ShopManager.Instance.PowerUpLevel);

        public void SetExtraMultiplier()
        {
            this.EndPowerUps();
            extraMultiplierStart = this.Stage.Timer.TotalTime;
        }

        /// <summary>
        /// Each value is computed with the current PowerUpLevel, so it reads as expired at time
        /// zero and later.
        /// </summary>
        private void EndPowerUps()
        {
            extraMultiplierStart = -GameGlobals.ExtraMultiplierDuration(ShopManager.Instance.PowerUpLevel);
            lastRecoverConcentration = -GameGlobals.RecoverConcentrationDuration(ShopManager.Instance.PowerUpLevel);
            lastPerfectRythm = -GameGlobals.PerfectRythmDuration(ShopManager.Instance.PowerUpLevel);
        }

        /// <summary>
        /// Stops any running vibration on this player's pad.
        /// </summary>
        public void Disable()
        {
            Gamepad.Instance(owner).setVibration(0f);
        }

        /// <summary>
        /// The input group is removed only once, and the null check makes a second Dispose call
        /// skip that step.
        /// </summary>
        public override void Dispose()
        {
            if (inputGroup != null)
            {
                InputManager.Instance.RemoveGroup(inputGroup);
                inputGroup = null;
            }

            OnJump = null;
            OnDuck = null;
            OnLostShield = null;
            OnCrash = null;
            OnThrowShuriken = null;

            base.Dispose();
        }

        /// <summary>
        /// Passed with OnSpellUsed so listeners can tell which spell was cast.
        /// </summary>
        public enum SpellType
        {
            Regenerate,
            FastCombo
        }
    }
}
