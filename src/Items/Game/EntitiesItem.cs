/*
 * Draws every unreleased hazard, bonus and power-up of a stage through one shared
 * PseudoInstancedMesh per model. The constructor loads each model into its own mesh and records in
 * assignedEntity which mesh index serves each entity key. Each DoUpdate clears all instances and
 * rebuilds the public entity list from the stage's three collections. It then looks up each
 * entry's mesh by key and adds an instance placed under this item's transform. The list is
 * refilled in place, so readers of EntityDataList see the current update's entities.
 */
using System.Collections.Generic;
using Quasar;
using Quasar.Global;
using Quasar.GUI;
using Quasar.GUI.Controls;
using AvatarNinja2.Logic;
using AvatarNinja2.Logic.Stage;
using Microsoft.Xna.Framework;
using Quasar.Xml;
using Quasar.Meshes;
using AvatarNinja2.Logic.Stage.Entities;

namespace AvatarNinja2.Items.Game
{
    class EntitiesItem : RenderItem
    {

        /// <summary>
        /// A mesh's position in this list is the order of its addEntity call, and assignedEntity's
        /// values point into it. Reordering the constructor's calls therefore changes which model
        /// each key draws.
        /// </summary>
        List<PseudoInstancedMesh> entityMeshes = new List<PseudoInstancedMesh>();
        /// <summary>
        /// Maps an entity key (entity type times 100 plus subtype) to an index in entityMeshes.
        /// Several keys may share one index, as the two silver coin keys do.
        /// </summary>
        Dictionary<int, int> assignedEntity = new Dictionary<int, int>(10);
       
        #region Constructor
        public EntitiesItem(Stage stage)
        {
            this.stage = stage;

            // Each addEntity appends one mesh, so the index added right after it must equal the
            // number of earlier calls; this first mesh is index 0.
            addEntity("Obstacles/ThornModel");
            assignedEntity.Add(0, 0);

            addEntity("Obstacles/CircularSawModel");
            assignedEntity.Add(1, 1);

            addEntity("Obstacles/GateModel");
            assignedEntity.Add(6, 2);

            addEntity("Obstacles/CircularSawLowModel");
            assignedEntity.Add(4, 3);

            addEntity("Obstacles/BreakableWallModel");
            assignedEntity.Add(2, 4);

            addEntity("Obstacles/SpiritTreeModel");
            assignedEntity.Add(5, 5);

            addEntity("Obstacles/ThornHighModel");
            assignedEntity.Add(3, 6);

            addEntity("Items/CoinSilverModel");
            // Keys 100 and 101 are Bonus entries, because Bonus is 1 in EntityType. Both are drawn
            // by the silver coin mesh at index 7.
            assignedEntity.Add(101, 7);
            assignedEntity.Add(100, 7);

            addEntity("Items/CoinGoldModel");
            assignedEntity.Add(102, 8);
            assignedEntity.Add(103, 8);

            // The same model is loaded a second time, giving a separate mesh at index 9 for key
            // 200, a PowerUp with subtype 0.
            addEntity("Items/CoinGoldModel");
            assignedEntity.Add(200, 9);

            addEntity("Items/PowerupComboModel");
            assignedEntity.Add(201, 10);

            addEntity("Items/PowerupInvencibilityModel");
            assignedEntity.Add(202, 11);

            addEntity("Items/PowerupRhythmModel");
            assignedEntity.Add(203, 12);

            addEntity("Items/PowerupShieldModel");
            assignedEntity.Add(204, 13);
            
            addEntity("Items/PowerupFocusModel");
            assignedEntity.Add(205, 14);
        }
        /// <summary>
        /// Scratch item that receives each loaded model. As a field initializer it already exists
        /// when the constructor body calls addEntity.
        /// </summary>
        RenderItem tempRI = new RenderItem();
        
        /// <summary>
        /// Wraps the loaded mesh in a new PseudoInstancedMesh at the next entityMeshes index and
        /// registers it with this item for drawing. clearMeshes resets the scratch item before the
        /// next model is loaded into it.
        /// </summary>
        void addEntity(string entityName)
        {
            ModelLoader.LoadModelDefinition(entityName, tempRI);
            PseudoInstancedMesh mesh = new PseudoInstancedMesh(tempRI.Mesh, 32);
            entityMeshes.Add(mesh);
            tempRI.clearMeshes();

            addMesh(mesh);
        }
        #endregion

        Stage stage;

        #region Entity Data

        public enum EntityType
        {
            Hazard,
            Bonus,
            PowerUp
        }

        /// <summary>
        /// One entity's placement for the current update. The matrix combines its world position
        /// with its offset, spin or scale, and entityType with subType forms the assignedEntity
        /// key.
        /// </summary>
        public struct EntityData
        {
            public Matrix matrix;
            public EntityType entityType;
            public int subType;
        }


        List<EntityData> entityData = new List<EntityData>(20);
        public List<EntityData> EntityDataList
        {
            get
            {
                return entityData;
            }
        }
        #endregion

        /// <summary>
        /// Shared scratch transform that is Reset for each entity. After the collection loops, its
        /// parent is switched to this item's transform for the instancing pass.
        /// </summary>
        Transform temporalTransform = new Transform();
        protected override void DoUpdate()
        {
            // Previous instances are dropped first, so a released entity stops being drawn.
            foreach (PseudoInstancedMesh mesh in entityMeshes)
                mesh.ClearInstances();
           
            entityData.Clear();

            foreach (Hazard hazard in stage.Hazards)
            {
                if (!hazard.Released)
                {
                    temporalTransform.Reset();
                    EntityData data = new EntityData();

                    temporalTransform.Parent = Matrix.CreateTranslation(hazard.WorldPosition);

                    // Each listed type is lowered by its HazardHeight; any other hazard type keeps
                    // the translation left by Reset.
                    switch (hazard.HazardType)
                    {
                        case Hazard.HazardTypes.FloatingLog:
                            temporalTransform.Translation = new Vector3(0, -GameGlobals.HazardHeight(Hazard.HazardTypes.FloatingLog), 0);
                            break;
                        case Hazard.HazardTypes.NoJump:
                            temporalTransform.Translation = new Vector3(0, -GameGlobals.HazardHeight(Hazard.HazardTypes.NoJump), 0);
                            break;
                        case Hazard.HazardTypes.HighWood:
                            temporalTransform.Translation = new Vector3(0, -GameGlobals.HazardHeight(Hazard.HazardTypes.HighWood), 0);
                            break;
                        case Hazard.HazardTypes.LowWood:
                            temporalTransform.Translation = new Vector3(0, -GameGlobals.HazardHeight(Hazard.HazardTypes.LowWood), 0);
                            break;
                        case Hazard.HazardTypes.Wall:
                            temporalTransform.Translation = new Vector3(0, -GameGlobals.HazardHeight(Hazard.HazardTypes.Wall), 0);
                            break;
                        case Hazard.HazardTypes.StrongWall:
                            temporalTransform.Translation = new Vector3(0, -GameGlobals.HazardHeight(Hazard.HazardTypes.StrongWall), 0);
                            break;
                        case Hazard.HazardTypes.TallLog:
                            temporalTransform.Translation = new Vector3(0, -GameGlobals.HazardHeight(Hazard.HazardTypes.TallLog), 0);
                            break;
                    }

                    data.matrix = temporalTransform.WorldMatrix;
                    data.entityType = EntityType.Hazard;
                    data.subType = (int)hazard.HazardType;
                    EntityDataList.Add(data);
                }
            }
            
            foreach (Bonus bonus in stage.Bonuses)
            {
                if (!bonus.Released)
                {
                    temporalTransform.Reset();
                    EntityData data = new EntityData();


                    temporalTransform.Parent = Matrix.CreateTranslation(bonus.WorldPosition);
                    // Spins about the up axis at 4 radians per second of total time, so at 1.5
                    // seconds the angle is 6 radians. All bonuses share this angle and turn in
                    // step.
                    temporalTransform.Rotation = Quaternion.CreateFromAxisAngle(Vector3.Up, Timer.DefaultTimer.TotalTimeSeconds * 4);
                    data.matrix = temporalTransform.WorldMatrix;
                    data.entityType = EntityType.Bonus;
                    data.subType = (int)bonus.BonusType;
                    EntityDataList.Add(data);

                }
            }

            foreach (PowerUp powerUp in stage.PowerUps)
            {
                if (!powerUp.Released)
                {
                    temporalTransform.Reset();
                    EntityData data = new EntityData();
                    temporalTransform.Parent = Matrix.CreateTranslation(powerUp.WorldPosition);
                    temporalTransform.Rotation = Quaternion.CreateFromAxisAngle(Vector3.Up, Timer.DefaultTimer.TotalTimeSeconds * 4);

                    if (powerUp.PowerUpType == PowerUp.PowerUpTypes.ExtraMultiplier)
                        temporalTransform.Scale = new Vector3(2f);
                    else
                        temporalTransform.Scale = new Vector3(0.75f);

                    data.matrix = temporalTransform.WorldMatrix;
                    data.entityType = EntityType.PowerUp;
                    data.subType = (int)powerUp.PowerUpType;
                    EntityDataList.Add(data);
                }
            }

            // From here each instance is placed relative to this item's transform. The next update
            // sets Parent again before building entries.
            temporalTransform.Parent = transform;

            foreach (EntityData entity in EntityDataList)
            {
                temporalTransform.Matrix = entity.matrix;


                // Hazard is 0, Bonus 1 and PowerUp 2, so a PowerUp with subtype 3 gives key 203
                // and mesh index 12. A key not added in the constructor makes the dictionary
                // indexer throw KeyNotFoundException.
                int entityMapping = assignedEntity[((int)entity.entityType) * 100 + entity.subType];


                PseudoInstancedMesh mesh = entityMeshes[entityMapping];

                mesh.AddInstance(temporalTransform, true);

            }


            base.DoUpdate();
        }
    }
}
