/*
 * A collectable bonus entity whose type flags decide its height and score. ReusableEntity builds
 * it released, with its body disabled. Init stores the type, then places it at the given x with
 * the height from GetHeight and enables its body. InitPhysics makes that body a static sensor, so
 * it reports overlaps without pushing anything.
 */
using System;
using Microsoft.Xna.Framework;
using Quasar;
using FarseerPhysics.Dynamics;

namespace AvatarNinja2.Logic.Stage.Entities
{
    class Bonus : ReusableEntity
    {
        /// <summary>
        /// Low is 0 and High and Special are separate bits, so LowSpecial equals Special and
        /// HighSpecial is High | Special; the checks below test bits instead of comparing whole
        /// values.
        /// </summary>
        [Flags]
        public enum BonusTypes
        {
            Low = 0,
            High = 0x1,
            Special = 0x2,
            LowSpecial = 0x2,
            HighSpecial = 0x3
        }

        BonusTypes bonusType;

        public static bool IsBonusSpecial(BonusTypes bonusType)
        {
            return ((bonusType & BonusTypes.Special) != 0);
        }

        public static float GetHeight(BonusTypes bonusType)
        {
            if ((bonusType & BonusTypes.High) != 0)
                return GameGlobals.HighBonusHeight;
            // else
            return GameGlobals.LowBonusHeight;
        }

        public BonusTypes BonusType { get { return bonusType; } }

        public bool IsSpecial { get { return IsBonusSpecial(BonusType); } }

        public Bonus(Stage stage)
            : base(stage, GameGlobals.BonusSize)
        {
        }

        public void Init(BonusTypes bonusType, float position)
        {
            this.bonusType = bonusType;
            base.Init(new Vector2(position, GetHeight(bonusType)), GameGlobals.BonusSize);
        }

        protected override void InitPhysics(World world, Vector2 size)
        {
            base.InitPhysics(world, size);
            entityBody.BodyType = BodyType.Static;
            entityFixture.IsSensor = true;
        }

        public uint BonusScore
        {
            get
            {
                return (IsSpecial) ? GameGlobals.SpecialBonus : GameGlobals.StandardBonus;
            }
        }

        public override void Dispose()
        {
            base.Dispose();
        }
    }
}
