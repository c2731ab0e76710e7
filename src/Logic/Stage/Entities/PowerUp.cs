/*
 * A collectible stage entity that holds one power-up kind. It is placed by Init at the fixed
 * power-up height, and when ApplyPowerUp is called it dispatches its kind to the matching player
 * or stage effect.
 */
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;

namespace AvatarNinja2.Logic.Stage.Entities
{
    class PowerUp : ReusableEntity
    {
        public enum PowerUpTypes
        {
            ExtraScore,
            ExtraMultiplier,
            Invulnerability,
            PerfectRythm,
            Shield,
            RecoverConcentration,
            /// <summary>
            /// Count is a size marker, not a real power-up. ApplyPowerUp ignores it.
            /// </summary>
            Count
        }

        private PowerUpTypes powerUpType;

        public PowerUpTypes PowerUpType
        {
            get { return this.powerUpType; }
        }

        public PowerUp(Stage stage) 
            : base(stage, GameGlobals.PowerUpSize)
        {
        }

        protected override void InitPhysics(World world, Vector2 size)
        {
            base.InitPhysics(world, size);

            // In Farseer, a static body never moves, and a sensor fixture reports overlaps without
            // any collision response, so the player passes through the pickup.
            this.entityBody.BodyType = BodyType.Static;
            this.entityFixture.IsSensor = true;
        }

        public void Init(PowerUpTypes powerUpType, float position)
        {
            // The type is set before base.Init, so the entity is never placed with the type from
            // an earlier use.
            this.powerUpType = powerUpType;

            base.Init(new Vector2(position, GameGlobals.PowerUpHeight), GameGlobals.PowerUpSize);
        }

        public void ApplyPowerUp()
        {
            switch (this.powerUpType)
            {
                case PowerUpTypes.ExtraMultiplier:
                    this.Stage.Player.SetExtraMultiplier();
                    break;
                case PowerUpTypes.ExtraScore:
                    // The bonus size depends on the shop's power-up upgrade level, so shop
                    // purchases raise this reward.
                    this.Stage.AddScore((uint)GameGlobals.ExtraScoreBonus(Mode.Arcade.ShopManager.Instance.PowerUpLevel));
                    break;
                case PowerUpTypes.Invulnerability:
                    this.Stage.Player.SetInvincible(false);
                    break;
                case PowerUpTypes.PerfectRythm:
                    this.Stage.Player.StartPerfectRythm();
                    break;
                case PowerUpTypes.Shield:
                    this.Stage.Player.SetShielded();
                    break;
                case PowerUpTypes.RecoverConcentration:
                    this.Stage.Player.StartRecoverConcentration();
                    break;
            }
        }
    }
}
