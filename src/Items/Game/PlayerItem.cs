/*
 * Draws and voices the player: a render item that follows the player and reacts to gameplay with
 * particles, sounds and visual effects. The constructor builds the effect children and subscribes
 * handlers to Player and Stage events, and those handlers play sounds or burst particles. DoUpdate
 * runs each frame: it fades aura, power-up and running-loop effects toward targets read from the
 * player and stage, then moves the item. The item itself takes the player's X and Z at height 0,
 * while the playerEffects child takes the player's Y, so ground effects stay on the floor and body
 * effects rise with jumps. Dispose removes every handler the constructor attached and disposes all
 * fifteen audio fields.
 */
using System;
using Microsoft.Xna.Framework;
using Quasar;
using Microsoft.Xna.Framework.Graphics;
using Quasar.Meshes;
using Quasar.Textures;
using Quasar.Particles;
using Quasar.Global;
using AvatarNinja2.Logic;
using AvatarNinja2.Logic.Stage;
using AvatarNinja2.Logic.Stage.Entities;
using Quasar.Audios;

namespace AvatarNinja2.Items.Game {
    class PlayerItem : RenderItem {
        /// <summary>
        /// Both references are set to null in Dispose after their events are unsubscribed.
        /// </summary>
        Stage stage;
        Player player;

        PooledAudio jumpAudio, jumpDirtAudio, doubleJumpAudio;
        /// <summary>
        /// The run loops are started once in the constructor and never stopped; DoUpdate controls
        /// only their volume and speed.
        /// </summary>
        SimpleAudio lostShieldAudio, runWaterAudio, runDirtAudio;
        PooledAudio slideAudio, slideDirtAudio;
        /// <summary>
        /// The grouped sounds use AutoRandom over two clips each.
        /// </summary>
        GroupedAudio shurikenHitAudio;
        PooledAudio shurikenThrowAudio;
        GroupedAudio crashAudio;
        SimpleAudio magicFillAudio, magicUseAudio;
        SimpleAudio magicUseRhythm, magicUseCombo;

        /// <summary>
        /// This child is raised to the player's height each frame, so anything added here follows
        /// jumps, while children added directly to this item stay near the ground.
        /// </summary>
        Element playerEffects;
        AvatarItem avatar;
        ParticleSystem auraParticles;
        ParticleSystem shurikenParticles, 
            damageParticles;

        /// <summary>
        /// A flat quad lying on the ground under the player; spells swap its texture.
        /// </summary>
        RenderItem auraSymbol;
        /// <summary>
        /// The power-up glow mesh; OnPowerUp changes its tint and texture, and DoUpdate fades the
        /// item's alpha.
        /// </summary>
        Mesh temporalMesh;
        RenderItem temporalEffect;
        RenderItem shieldEffect;
        Texture2D comboTex, focusTex, rhythmTex;

        /// <summary>
        /// Only one of the two run systems is visible at a time, chosen by level band in DoUpdate,
        /// and the jump and slide handlers read runWaterParticles.Visible to pick the surface
        /// sound.
        /// </summary>
        ParticleSystem runWaterParticles, runDirtParticles;
        ParticleSystem deathParticles;

        ParticleSystem magicAvailableParticles, spellUsedParticles;
        /// <summary>
        /// Recolored by player_OnSpellUsed just before each spell burst.
        /// </summary>
        BillboardGroup spellUsedParticleGroup;

        public PlayerItem(Stage stage) {
            this.stage = stage;
            this.player = stage.Player;

            this.playerEffects = new Element();
            this.addChild(playerEffects);

            this.avatar = new AvatarItem(stage);
            playerEffects.addChild(avatar);

            // Aura emitters start off; player_OnMagicFill enables them and DoUpdate then sets them
            // every frame from IsMagicAvailable.
            this.auraParticles = ParticleSystem.Load("ChargeAvatar");
            this.auraParticles.EnableEmitters = false;
            this.addChild(auraParticles);

            // Aura audio
            this.magicFillAudio = new SimpleAudio(SoundEffectManager.SoundEffects["Magic"]);
            this.magicUseAudio = new SimpleAudio(SoundEffectManager.SoundEffects["MagicUse"]);

            // Starting the loop at volume 0 lets DoUpdate fade it in and out instead of restarting
            // the clip.
            this.runWaterAudio = new SimpleAudio(SoundEffectManager.SoundEffects["RunOnWater"]);
            runWaterAudio.Loop = true;
            runWaterAudio.Volume = 0;
            runWaterAudio.Start();

            this.runDirtAudio = new SimpleAudio(SoundEffectManager.SoundEffects["RunOnDirt"]);
            runDirtAudio.Loop = true;
            runDirtAudio.Volume = 0;
            runDirtAudio.Start();

            this.jumpAudio = new PooledAudio(SoundEffectManager.SoundEffects["Jump"], 4);
            this.jumpDirtAudio = new PooledAudio(SoundEffectManager.SoundEffects["JumpDirt"], 4);
            this.doubleJumpAudio = new PooledAudio(SoundEffectManager.SoundEffects["DoubleJump"], 4);

            this.crashAudio = new GroupedAudio();
            this.crashAudio.AutoRandom = true;
            this.crashAudio.AddAudio(SoundEffectManager.SoundEffects["Crash1"]);
            this.crashAudio.AddAudio(SoundEffectManager.SoundEffects["Crash2"]);

            this.slideAudio = new PooledAudio(SoundEffectManager.SoundEffects["Slide"], 4);
            this.slideDirtAudio = new PooledAudio(SoundEffectManager.SoundEffects["SlideDirt"], 4);

            this.shurikenThrowAudio = new PooledAudio(SoundEffectManager.SoundEffects["ShurikenThrow"], 4);

            this.shurikenHitAudio = new GroupedAudio();
            this.shurikenHitAudio.AutoRandom = true;
            this.shurikenHitAudio.AddAudio(new PooledAudio(SoundEffectManager.SoundEffects["Shuriken1"], 3));
            this.shurikenHitAudio.AddAudio(new PooledAudio(SoundEffectManager.SoundEffects["Shuriken2"], 3));

            this.magicUseRhythm = new SimpleAudio(SoundEffectManager.SoundEffects["PerfectRythm"]);
            this.magicUseCombo = new SimpleAudio(SoundEffectManager.SoundEffects["ExtraMultiplier"]);
            this.lostShieldAudio = new SimpleAudio(SoundEffectManager.SoundEffects["ShieldStop"]);

            player.OnJump += OnJump;
            player.OnDoubleJump += OnDoubleJump;
            player.OnCrash += OnCrash;
            player.OnLostShield += OnLostShield;
            player.OnThrowShuriken += OnShuriken;
            player.OnDuck += OnDuck;
            // Sliding shares the duck handler and landing shares the jump handler, so a landing
            // repeats the jump burst and sound.
            player.OnSlide += OnDuck;
            player.OnLand += OnJump;
            player.OnDie += player_OnDie;

            this.shurikenParticles = ParticleSystem.Load("Shuriken");
            // Attached to this item rather than playerEffects, so the burst is at half player
            // height above the ground, not at the player's current height.
            shurikenParticles.Transform.Translation = new Vector3(0, GameGlobals.PlayerSize.Y / 2, 0);
            this.addChild(shurikenParticles);

            this.damageParticles = ParticleSystem.Load("NinjaHit");
            this.addChild(damageParticles);
            damageParticles.Transform.Translation = new Vector3(0, GameGlobals.PlayerSize.Y / 2, 0);

            Sized2DRectangleMesh meshAura = new Sized2DRectangleMesh(
                new Vector2(3),
                TextureManager.Textures["Aura"]
            );
            this.auraSymbol = new RenderItem(meshAura);
            // A -PiOver2 pitch lays the quad flat and it sits 0.1 above the ground; DoUpdate
            // replaces this rotation every frame with one that also spins it.
            auraSymbol.Transform.Rotation = Quaternion.CreateFromYawPitchRoll(0, -MathHelper.PiOver2, 0);
            auraSymbol.Transform.Translation = new Vector3(0, 0.1f, 0f);
            meshAura.Shader = Quasar.Shaders.ShaderManager.Shaders["SimpleNoZWrite"];
            this.addChild(auraSymbol);

            player.OnMagicFill += player_OnMagicFill;
            player.OnSpellUsed += player_OnSpellUsed;

            this.temporalMesh = MeshManager.Meshes["PowerupEffect/EffectMesh"];
            this.temporalEffect = new RenderItem(temporalMesh);
            temporalMesh.Shader = Quasar.Shaders.ShaderManager.Shaders["PowerupEffect"];
            temporalMesh.FirstMaterial.FloatParameters.Add(1);
            temporalMesh.FirstMaterial.FloatParameters.Add(0);
            temporalMesh.FirstMaterial.AlphaTest = 0.6f;
            temporalMesh.FirstMaterial.RenderPriority = Material.Priority.TransparencyEffect1;
            this.comboTex = TextureManager.LoadTexture("Models/PowerupEffect/ComboEffectTex");
            this.focusTex = TextureManager.LoadTexture("Models/PowerupEffect/FocusEffectTex");
            this.rhythmTex = TextureManager.LoadTexture("Models/PowerupEffect/RhythmEffectTex");
            // The combo texture is the default until a power-up selects another.
            temporalMesh.Texture = comboTex;
            this.addChild(temporalEffect);

            Sized2DRectangleMesh meshShield = new Sized2DRectangleMesh(
                new Vector2(3),
                TextureManager.LoadTexture("Models/PowerupEffect/bubble")
            );
            meshShield.Shader = Quasar.Shaders.ShaderManager.Shaders["SimpleAdd"];
            meshShield.FirstMaterial.Diffuse = new Vector3(0, 1, 1);
            meshShield.FirstMaterial.SetForcedAlpha(true);
            this.shieldEffect = new RenderItem(meshShield);
            shieldEffect.Transform.Translation = new Vector3(0, GameGlobals.PlayerSize.Y / 2, 0);
            // The shield bubble always faces the camera and stays hidden until a Shield power-up.
            shieldEffect.addBehavior(new Quasar.Behaviors.BillboardBehavior());
            shieldEffect.Visible = false;
            this.playerEffects.addChild(shieldEffect);

            this.runWaterParticles = ParticleSystem.Load("RunWater");
            this.runDirtParticles = ParticleSystem.Load("RunDirt");
            this.addChild(runWaterParticles);
            this.addChild(runDirtParticles);
            // Only the initial state; DoUpdate sets both visibilities every frame.
            this.runDirtParticles.Visible = false;

            this.spellUsedParticles = ParticleSystem.Load("SpellUsed");
            // player_OnSpellUsed recolors this group, so the SpellUsed system needs a
            // BillboardGroup named "Particles".
            this.spellUsedParticleGroup = spellUsedParticles.getParticleGroup("Particles") as BillboardGroup;
            this.addChild(spellUsedParticles);

            this.magicAvailableParticles = ParticleSystem.Load("MagicFull");
            // On playerEffects, so the magic-full burst follows the player's height.
            magicAvailableParticles.Transform.Translation = new Vector3(0, GameGlobals.PlayerSize.Y*0.5f, 0f);
            playerEffects.addChild(magicAvailableParticles);

            this.deathParticles = ParticleSystem.Load("PlayerDie");
            this.addChild(deathParticles);

            stage.OnPowerUp += OnPowerUp;
            stage.OnShurikenHit += OnShurikenHit;
        }

        /// <summary>
        /// The burst height is the player's world Y plus half the player size, about the body
        /// center; the shield bubble is hidden as well.
        /// </summary>
        void player_OnDie(Player obj) {
            deathParticles.Burst(new Vector3(0, obj.WorldPosition.Y + GameGlobals.PlayerSize.Y * 0.5f, 0));
            shieldEffect.Visible = false;
        }

        void OnDoubleJump(Player obj) {
            // Each one-shot sound in this class gets a random speed between 0.8 and 1.2 before it
            // starts.
            doubleJumpAudio.Speed = GameMath.Random.NextFloat(0.8f, 1.2f);
            doubleJumpAudio.Start();
        }

        /// <summary>
        /// Only FastCombo (white burst, AuraCombo symbol) and Regenerate (green burst,
        /// AuraRegenerate symbol) change the look; any other spell type still plays the sounds and
        /// bursts with the previous color.
        /// </summary>
        void player_OnSpellUsed(Player arg1, Player.SpellType arg2) {
            magicUseAudio.Start();
            auraParticles.EnableEmitters = false;
            switch (arg2) {
                case Player.SpellType.FastCombo:
                    magicUseCombo.Start();
                    spellUsedParticleGroup.color.SetValue(0, Vector3.One);
                    auraSymbol.Mesh.Texture = TextureManager.Textures["AuraCombo"];
                    break;
                case Player.SpellType.Regenerate:
                    magicUseRhythm.Start();
                    auraSymbol.Mesh.Texture = TextureManager.Textures["AuraRegenerate"];
                    spellUsedParticleGroup.color.SetValue(0, Vector3.UnitY);
                    break;
            }
            // The burst comes after the switch so it uses the color just set.
            spellUsedParticles.Burst();
        }

        /// <summary>
        /// Puts back the plain Aura texture that the last spell replaced.
        /// </summary>
        void player_OnMagicFill(Player obj) {
            magicFillAudio.Start();
            auraParticles.EnableEmitters = true;

            magicAvailableParticles.Burst();

            // The texture restored here is the one the symbol had when built in the constructor.
            auraSymbol.Mesh.Texture = TextureManager.Textures["Aura"];
        }

        /// <summary>
        /// Shield only shows the bubble; the three timed types retint and retexture the glow mesh,
        /// whose alpha DoUpdate fades from the player's flags. Other types are ignored.
        /// </summary>
        void OnPowerUp(Stage s, PowerUp p) {
            switch (p.PowerUpType) {
                case PowerUp.PowerUpTypes.Shield:
                    shieldEffect.Visible = true;
                    break;
                case PowerUp.PowerUpTypes.ExtraMultiplier:
                    temporalMesh.FirstMaterial.Diffuse = new Vector3(1);
                    temporalMesh.Texture = comboTex;
                    break;
                case PowerUp.PowerUpTypes.RecoverConcentration:
                    temporalMesh.FirstMaterial.Diffuse = new Vector3(0, 1, 1);
                    temporalMesh.Texture = focusTex;
                    break;
                case PowerUp.PowerUpTypes.PerfectRythm:
                    temporalMesh.FirstMaterial.Diffuse = new Vector3(1, 0, 0);
                    temporalMesh.Texture = rhythmTex;
                    break;
            }
        }

        void OnLostShield(Player player) {
            shieldEffect.Visible = false;
            lostShieldAudio.Speed = GameMath.Random.NextFloat(0.8f, 1.2f);
            lostShieldAudio.Start();
        }

        /// <summary>
        /// The hazard and the destroyed flag are ignored, so every hit plays a sound.
        /// </summary>
        void OnShurikenHit(Stage s, Hazard h, bool destroyed) {
            shurikenHitAudio.Speed = GameMath.Random.NextFloat(0.8f, 1.2f);
            shurikenHitAudio.Start();
        }

        void OnShuriken(Player player) {
            shurikenParticles.Burst();
            shurikenThrowAudio.Speed = GameMath.Random.NextFloat(0.8f, 1.2f);
            shurikenThrowAudio.Start();
        }

        /// <summary>
        /// Both run systems burst but only the visible one appears; the slide clip is chosen by the
        /// same visibility, and both pooled sounds get the same random speed.
        /// </summary>
        void OnDuck(Player player) {
            runDirtParticles.Burst();
            runWaterParticles.Burst();
            slideDirtAudio.Speed = slideAudio.Speed = GameMath.Random.NextFloat(0.8f, 1.2f);
            if (runWaterParticles.Visible) {
                slideAudio.Start();
            } else {
                slideDirtAudio.Start();
            }
        }

        /// <summary>
        /// Handles both jumps and landings, picking water or dirt from the current run-particle
        /// visibility.
        /// </summary>
        void OnJump(Player player) {
            runDirtParticles.Burst();
            runWaterParticles.Burst();
            jumpDirtAudio.Speed = jumpAudio.Speed = GameMath.Random.NextFloat(0.8f, 1.2f);
            if (runWaterParticles.Visible) {
                jumpAudio.Start();
            } else {
                jumpDirtAudio.Start();
            }
        }

        void OnCrash(Player player, Hazard h) {
            damageParticles.Burst();
            crashAudio.Speed = GameMath.Random.NextFloat(0.8f, 1.2f);
            crashAudio.Start();
        }

        /// <summary>
        /// Per-frame step: surface, run emitters, aura and glow fades, run audio, then position.
        /// </summary>
        protected override void DoUpdate() {
            // Integer division groups levels in fours: levels 1 to 4 give 0 (water), 5 to 8 give 1
            // (dirt), and 9 to 12 give 2, which is even (water again). Level 0 gives -1/4 = 0 in
            // C#, so water.
            if ((stage.HazardsManager.CurrentLevel - 1) / 4 % 2 == 0) {
                runWaterParticles.Visible = true;
            } else {
                runWaterParticles.Visible = false;
            }
            runDirtParticles.Visible = !runWaterParticles.Visible;

            // Run emitters are on only while the stage is running, unpaused and unfinished, and
            // the player is alive and not jumping.
            runDirtParticles.EnableEmitters = runWaterParticles.EnableEmitters =
                (!stage.IsPaused && !stage.Player.IsJumping && !stage.IsFinished && !player.IsDead);

            // Trail height follows speed above the level-1 base: at twice base speed (2 - 1) * 0.3
            // = 0.3; at base speed the value 0 is clamped up to 0.1, and from 6 times base speed
            // it stops at 1.5.
            runDirtParticles.Transform.Scale = runWaterParticles.Transform.Scale = new Vector3(1, MathHelper.Clamp((stage.Player.Speed.X / GameGlobals.PlayerSpeed(1) - 1) * 0.3f, 0.1f, 1.5f), 1);

            // Spins the flat aura symbol by 1.5 radians per second of default-timer time.
            auraSymbol.Transform.Rotation = Quaternion.CreateFromYawPitchRoll(0, -MathHelper.PiOver2, Timer.DefaultTimer.TotalTimeSeconds * 1.5f);

            long timeSinceSpell;
            // A LastSpell of 0 means no spell has been cast yet. For 1500 timer units after a
            // spell the symbol plays a burst animation.
            if (player.LastSpell != 0 && (timeSinceSpell = stage.Timer.TimeSince(player.LastSpell)) <= 1500) {
                float progress = timeSinceSpell / 1500f;
                // (progress - 0.5) * 2 clamped to 0..1 stays 0 for the first half, so alpha holds
                // at the first value, then runs to the second by the end; at progress 0.75 the
                // factor is 0.5.
                auraSymbol.Alpha = GameMath.Interpolate(1, 0, MathHelper.Clamp((progress - 0.5f) * 2, 0, 1));
                // The scale eases 8% per frame toward a target that grows from 1.5 to 3.5 over the
                // window.
                auraSymbol.Transform.Scale = Vector3.Lerp(auraSymbol.Transform.Scale, new Vector3(GameMath.Interpolate(1.5f, 3.5f, progress)), 0.08f);
            } else {
                // Outside the window the scale pulses between 1 and 1.6, with (sin + 1) * 0.5
                // mapping sin's -1..1 range to 0..1.
                auraSymbol.Transform.Scale = new Vector3(GameMath.Interpolate(1, 1.6f, ((float)Math.Sin(Timer.DefaultTimer.TotalTimeSeconds * 0.8f) + 1) * 0.5f));
                auraSymbol.Alpha = GameMath.Damping(auraSymbol.Alpha, player.IsDead || !player.IsMagicAvailable ? 0f : 1f, 0.6f);
            }
            // Set every frame, so this overrides the emitter changes made by the spell and
            // magic-fill handlers.
            auraParticles.EnableEmitters = player.IsMagicAvailable && !player.IsDead;
            // The glow fades in while any of the three timed power-ups is active and fades out on
            // death.
            temporalEffect.Alpha = GameMath.Damping(temporalEffect.Alpha, player.IsDead || (!player.IsExtraMultiplier && !player.IsPerfectRythm && !player.IsRecoveringConcentration) ? 0f : 1f, 0.6f);

            // Each loop damps toward full volume only while the stage is playable, the player
            // runs, and its surface is the visible one.
            runWaterAudio.Volume = GameMath.Damping(runWaterAudio.Volume, (stage.IsInPlayableState && player.IsRunning && runWaterParticles.Visible) ? 1f : 0f, 0.8f);
            runDirtAudio.Volume = GameMath.Damping(runDirtAudio.Volume, (stage.IsInPlayableState && player.IsRunning && !runWaterParticles.Visible) ? 1f : 0f, 0.8f);
            // The speed target is 1 + 0.05 * level, e.g. 1.2 at level 4, damped from the water
            // loop's speed and bounded by 0.5 and 1.5; both loops get the same speed.
            runDirtAudio.Speed = runWaterAudio.Speed = GameMath.Clamp(0.5f, 1.5f, GameMath.Damping(runWaterAudio.Speed, 1 + 0.05f * stage.HazardsManager.CurrentLevel, 0.8f));

            Vector3 position = player.WorldPosition;
            // Ground-level children go to the player's X and Z, and playerEffects gets the
            // player's height.
            this.Transform.Translation = new Vector3(position.X, 0, position.Z);
            this.playerEffects.Transform.Translation = new Vector3(0, position.Y, 0);
            // Called last so children update with this frame's transforms.
            base.DoUpdate();
        }

        /// <summary>
        /// Removes the same handlers the constructor added, then disposes the audio. Each block
        /// sets its field to null, so a second call skips those blocks.
        /// </summary>
        public override void Dispose() {
            if (player != null) {
                player.OnJump -= OnJump;
                player.OnDoubleJump -= OnDoubleJump;
                player.OnCrash -= OnCrash;
                player.OnLostShield -= OnLostShield;
                player.OnThrowShuriken -= OnShuriken;
                player.OnDuck -= OnDuck;
                player.OnSlide -= OnDuck;
                player.OnLand -= OnJump;
                player.OnDie -= player_OnDie;
                player.OnMagicFill -= player_OnMagicFill;
                player.OnSpellUsed -= player_OnSpellUsed;
                player = null;
            }
            if (stage != null) {
                stage.OnPowerUp -= OnPowerUp;
                stage.OnShurikenHit -= OnShurikenHit;
                stage = null;
            }
            if (crashAudio != null) {
                crashAudio.Dispose();
                crashAudio = null;
            }
            if (magicFillAudio != null) {
                magicFillAudio.Dispose();
                magicFillAudio = null;
            }
            if (magicUseAudio != null) {
                magicUseAudio.Dispose();
                magicUseAudio = null;
            }
            if (jumpAudio != null) {
                jumpAudio.Dispose();
                jumpAudio = null;
            }
            if (jumpDirtAudio != null) {
                jumpDirtAudio.Dispose();
                jumpDirtAudio = null;
            }
            if (doubleJumpAudio != null) {
                doubleJumpAudio.Dispose();
                doubleJumpAudio = null;
            }
            if (shurikenThrowAudio != null) {
                shurikenThrowAudio.Dispose();
                shurikenThrowAudio = null;
            }
            if (shurikenHitAudio != null) {
                shurikenHitAudio.Dispose();
                shurikenHitAudio = null;
            }
            if (runWaterAudio != null) {
                runWaterAudio.Dispose();
                runWaterAudio = null;
            }
            if (runDirtAudio != null) {
                runDirtAudio.Dispose();
                runDirtAudio = null;
            }
            if (slideAudio != null) {
                slideAudio.Dispose();
                slideAudio = null;
            }
            if (slideDirtAudio != null) {
                slideDirtAudio.Dispose();
                slideDirtAudio = null;
            }
            if (lostShieldAudio != null) {
                lostShieldAudio.Dispose();
                lostShieldAudio = null;
            }
            if (magicUseCombo != null) {
                magicUseCombo.Dispose();
                magicUseCombo = null;
            }
            if (magicUseRhythm != null) {
                magicUseRhythm.Dispose();
                magicUseRhythm = null;
            }
            base.Dispose();
        }
    }
}
