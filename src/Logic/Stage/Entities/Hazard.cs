/*
 * One reusable stage obstacle. Init takes its height and size from GameGlobals based on its type,
 * and resets its hit count so the object can be reused. Its body is a static sensor, so it detects
 * overlaps without moving or pushing anything. Only Wall and StrongWall count shuriken hits
 * against the type's strength.
 */
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;

namespace AvatarNinja2.Logic.Stage.Entities
{
	class Hazard:ReusableEntity
	{
		public enum HazardTypes
		{
			FloatingLog,
			HighWood,
			Wall,
			TallLog,
			LowWood,
			StrongWall,
			NoJump,
			/// <summary>
			/// Count is not a hazard type. It sizes the per-type arrays.
			/// </summary>
			Count
		};

		HazardTypes hazardType;
		// How many times has been hit by a projectile
		int wallHits;

		public HazardTypes HazardType { get { return hazardType;} }

		public bool IsHittable
		{
			get
			{
				return hazardType == HazardTypes.Wall || hazardType == HazardTypes.StrongWall;
			}
		}
		
		public Hazard(Stage stage):base(stage,Vector2.One)
		{
			
		}

		public int WallHits
		{
			get { return wallHits; }
		}

		public int WallStrength
		{
			get
			{
				return GameGlobals.WallStrength(this.hazardType);
			}
		}

		// Return true if the Hazard is destroyed
		public bool ShurikenHit()
		{
			if (!IsHittable)
			{
				return false;
			}

			// With a strength of 3, the third hit returns true. Later hits keep counting and keep
			// returning true.
			wallHits ++;
			if (wallHits >= GameGlobals.WallStrength(this.hazardType))
			{
				return true;
			}
			return false;
		}

		public void Init(HazardTypes type,float position)
		{
			base.Init(new Vector2(position, GameGlobals.HazardHeight(type)), GameGlobals.HazardSize(type));
			wallHits = 0;
			hazardType = type;
		}

		protected override void InitPhysics(FarseerPhysics.Dynamics.World world, Vector2 size)
		{
			base.InitPhysics(world, size);

			// A static body never moves, and as a sensor its fixture reports contacts without a
			// physical response.
			this.entityBody.BodyType = BodyType.Static;
			this.entityFixture.IsSensor = true;

		}

	}
}
