/*
 * Draws hint icons over the stage's hazards on the HUD. Each hazard type has its own billboard
 * particle mesh and texture. The stage's spawn and remove events raise and lower each mesh's
 * particle count, and a per-type cap limits how many tips are ever shown: 10 for most types and 2
 * for StrongWall. On each update the stage's hazards are walked in order, and the nth hazard of a
 * type is matched to that type's nth particle. Its position is projected from the stage camera
 * into HUD space, so both cameras must be set before the first update.
 */
using AvatarNinja2.Logic.Stage.Entities;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Quasar;
using Quasar.Elements;
using Quasar.Global;
using Quasar.Meshes;
using Quasar.Shaders;
using Quasar.Textures;

namespace AvatarNinja2.Items.Game.HUD
{
	class ButtonTipsItem:RenderItem
	{
		/// <summary>
		/// Size given to every tip particle when it is spawned.
		/// </summary>
		const float PARTICLE_SIZE = 64;
		AvatarNinja2.Logic.Stage.Stage stage;
		Camera stageCamera,hudCamera;
		/// <summary>
		/// Count of tips ever shown per type. It only goes up, so once it reaches maxNumber that
		/// type gets no more tips, even after earlier hazards are removed.
		/// </summary>
		int[] numberShown;
		/// <summary>
		/// Per-frame slot counters, reset at the start of DoUpdate, used to pair hazards with
		/// particle slots.
		/// </summary>
		int[] indices;
		int[] maxNumber;

		/// <summary>
		/// Indexed by HazardTypes, with one mesh for each of the seven types. A null slot would
		/// mean no tip for that type.
		/// </summary>
		ParticleMesh[] particles;

		public Camera StageCamera { set { stageCamera = value; } }
		public Camera HUDCamera { set { hudCamera = value; } }

		public ButtonTipsItem(AvatarNinja2.Logic.Stage.Stage stage)
		{
			this.stage = stage;

			numberShown = new int[(int)Hazard.HazardTypes.Count];
			maxNumber = new int[(int)Hazard.HazardTypes.Count];
			particles = new ParticleMesh[(int)Hazard.HazardTypes.Count];
			indices = new int[(int)Hazard.HazardTypes.Count];

			for (int i = 0; i < (int)Hazard.HazardTypes.Count;i++)
			{
				numberShown[i] = 0;
				indices[i] = 0;
			}

			ParticleMesh pm = new ParticleMesh(TextureManager.Textures[@"TipJump"], 32, ShaderManager.Shaders[@"Particles/BillboardParticleAlpha"]);
			particles[(int)Hazard.HazardTypes.FloatingLog] = pm;
			maxNumber[(int)Hazard.HazardTypes.FloatingLog] = 10;
			this.addMesh(pm);

			pm = new ParticleMesh(TextureManager.Textures[@"TipDuck"], 32, ShaderManager.Shaders[@"Particles/BillboardParticleAlpha"]);
			particles[(int)Hazard.HazardTypes.HighWood] = pm;
			maxNumber[(int)Hazard.HazardTypes.HighWood] = 10;
			this.addMesh(pm);

			pm = new ParticleMesh(TextureManager.Textures[@"TipNoJump"], 32, ShaderManager.Shaders[@"Particles/BillboardParticleAlpha"]);
			particles[(int)Hazard.HazardTypes.NoJump] = pm;
			maxNumber[(int)Hazard.HazardTypes.NoJump] = 10;
			this.addMesh(pm);

			pm = new ParticleMesh(TextureManager.Textures[@"TipAttack"], 32, ShaderManager.Shaders[@"Particles/BillboardParticleAlpha"]);
			particles[(int)Hazard.HazardTypes.Wall] = pm;
			maxNumber[(int)Hazard.HazardTypes.Wall] = 10;
			this.addMesh(pm);

			pm = new ParticleMesh(TextureManager.Textures[@"TipDoubleJump"], 32, ShaderManager.Shaders[@"Particles/BillboardParticleAlpha"]);
			particles[(int)Hazard.HazardTypes.TallLog] = pm;
			maxNumber[(int)Hazard.HazardTypes.TallLog] = 10;
			this.addMesh(pm);

			pm = new ParticleMesh(TextureManager.Textures[@"TipSlide"], 32, ShaderManager.Shaders[@"Particles/BillboardParticleAlpha"]);
			particles[(int)Hazard.HazardTypes.LowWood] = pm;
			maxNumber[(int)Hazard.HazardTypes.LowWood] = 10;
			this.addMesh(pm);

			pm = new ParticleMesh(TextureManager.Textures[@"TipHeavyAttack"], 32, ShaderManager.Shaders[@"Particles/BillboardParticleAlpha"]);
			particles[(int)Hazard.HazardTypes.StrongWall] = pm;
			maxNumber[(int)Hazard.HazardTypes.StrongWall] = 2;
			this.addMesh(pm);

			// These handlers keep each mesh's particle count in step with the hazards the stage
			// spawns and removes.
			stage.OnHazardSpawn += stage_OnHazardSpawn;
			stage.OnHazardRemove += stage_OnHazardRemove;
		}

		void stage_OnHazardRemove(AvatarNinja2.Logic.Stage.Stage arg1, Hazard arg2)
		{
			int idx = (int)arg2.HazardType;
			ParticleMesh pm = particles[idx];
			if (pm != null)
			{
				// Clamped at 0, so removing a hazard that never got a tip, because its spawn came
				// after the cap, cannot drive the count negative.
				pm.ParticleNumber = System.Math.Max(0, pm.ParticleNumber - 1);
			}
		}

		void stage_OnHazardSpawn(AvatarNinja2.Logic.Stage.Stage arg1, Hazard arg2)
		{
			int idx = (int)arg2.HazardType;

			// Once the cap is reached, the spawn adds no particle and is not counted.
			if (numberShown[idx] >= maxNumber[idx])
			{
				return;
			}

			ParticleMesh pm = particles[idx];
			if (pm != null)
			{
				// The new particle takes the first free slot past the live ones. DoUpdate fills in
				// its position.
				pm.ParticleData[pm.ParticleNumber].Color = Vector3.One;
				pm.ParticleData[pm.ParticleNumber].Alpha = 0.8f;
				pm.ParticleData[pm.ParticleNumber].Size = PARTICLE_SIZE;
				pm.ParticleNumber += 1;
			}
			numberShown[idx]++;
		}

		protected override void DoUpdate()
		{
			// Resetting the counters lets the nth hazard of a type map to particle n again this
			// frame.
			for (int i = 0; i < particles.Length; i++)
			{
				indices[i] = 0;
			}

			foreach (Hazard haz in stage.Hazards)
			{
				int idx = (int)haz.HazardType;
				ParticleMesh pm = particles[(int)haz.HazardType];

				// Hazards beyond a type's particle count get no tip. With 3 live log particles,
				// only the first 3 logs in stage.Hazards order are placed.
				if (pm != null && indices[idx] < pm.ParticleNumber)
				{
					Vector3 pos;
					// Projects the point at the hazard's X and a fixed height of -0.65 from stage
					// space into HUD space. On failure the slot is still used up, so that particle
					// keeps last frame's position.
					if(!Camera.TransformProjections(stageCamera,hudCamera,
						new Vector3(haz.Position.X,-0.65f,0),
						out pos))
					{
						indices[idx]++;
						continue;
					}
					pm.ParticleData[indices[idx]].Position = pos;
					indices[idx]++;
				}
			}
			base.DoUpdate();
		}

		protected override void DoRender()
		{

			base.DoRender();
		}
	}
}
