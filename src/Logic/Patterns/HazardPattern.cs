/*
 * Holds one obstacle layout: for each bonus, hazard and power-up type, a list of positions along
 * the pattern, plus the pattern's width and weight. A list is created the first time its type is
 * added and is kept afterwards. Clear empties the lists but leaves their keys, width and weight in
 * place, so a cleared pattern can still report types that have no positions.
 */
using System.Collections.Generic;
using AvatarNinja2.Logic.Stage.Entities;
using Microsoft.Xna.Framework;

namespace AvatarNinja2.Logic.Patterns
{
    class HazardPattern
    {
        Dictionary<Bonus.BonusTypes, List<float>> bonusPositions = new Dictionary<Bonus.BonusTypes, List<float>>(40);
        Dictionary<Hazard.HazardTypes, List<float>> hazardPositions = new Dictionary<Hazard.HazardTypes, List<float>>(20);
        Dictionary<PowerUp.PowerUpTypes, List<float>> powerUpPositions = new Dictionary<PowerUp.PowerUpTypes, List<float>>(1);

        int weight;
        float width;

        public int Weight { get { return weight; } }
        public float Width { get { return width; } }

        /// <summary>
        /// These return the same dictionary instances the pattern uses, so a caller that changes
        /// them changes the pattern.
        /// </summary>
        public Dictionary<Bonus.BonusTypes, List<float>> BonusPositions { get { return bonusPositions; } }
        public Dictionary<Hazard.HazardTypes, List<float>> HazardPositions { get { return hazardPositions; } }
        public Dictionary<PowerUp.PowerUpTypes, List<float>> PowerUpPositions { get { return powerUpPositions; } }

        /// <summary>
        /// Appends to the type's list, creating it on first use; duplicates are kept and positions
        /// stay in call order, unsorted. addBonus and addPowerUp work the same way.
        /// </summary>
        public void addHazard(Hazard.HazardTypes hType, float position)
        {
            List<float> positions;

            if (!hazardPositions.TryGetValue(hType, out positions))
            {
                positions = new List<float>();
                hazardPositions.Add(hType, positions);
            }
            positions.Add(position);
        }

        public void addBonus(Bonus.BonusTypes bType, float position)
        {
            List<float> positions;

            if (!bonusPositions.TryGetValue(bType, out positions))
            {
                positions = new List<float>();
                bonusPositions.Add(bType, positions);
            }
            positions.Add(position);
        }

        public void addPowerUp(PowerUp.PowerUpTypes pType, float position)
        {
            List<float> positions;

            if (!powerUpPositions.TryGetValue(pType, out positions))
            {
                positions = new List<float>();
                powerUpPositions.Add(pType, positions);
            }
            positions.Add(position);
        }

        /// <summary>
        /// Only stores the values; nothing checks that added positions fall within width.
        /// </summary>
        public void setSize(float width, int weight)
        {
            this.width = width;
            this.weight = weight;
        }

        public void Clear()
        {
            foreach (List<float> positions in this.bonusPositions.Values)
                positions.Clear();
            foreach (List<float> positions in this.hazardPositions.Values)
                positions.Clear();
            foreach (List<float> positions in this.powerUpPositions.Values)
                positions.Clear();
        }
    }
}
