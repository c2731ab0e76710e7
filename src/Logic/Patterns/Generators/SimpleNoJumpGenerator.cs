using AvatarNinja2.Logic.Stage.Entities;
using Quasar.GameUtils.Logic;
using System.Collections.Generic;

namespace AvatarNinja2.Logic.Patterns.Generators
{
    class SimpleNoJumpGenerator : HazardPatternGenerator
    {
        public int MinLevel
        {
            get { return 2; }
        }

        public int MaxLevel
        {
            get { return int.MaxValue; }
        }

        public void Generate(uint level, Dictionary<HazardPatternType, List<HazardPattern>> destination)
        {
            Generate(level, destination[HazardPatternType.Easy]);
            Generate(level, destination[HazardPatternType.Medium]);
        }

        private void Generate(uint level, List<HazardPattern> destination)
        {
            // The pattern has weight 2. A low bonus runs across its whole width, and a
            // no-jump hazard sits between safeLength and safeLength + hazardLength. At level 5,
            // safeLength is 5 and hazardLength is 4, giving width 14 with the hazard from 5 to 9.
            int safeLength = 4 + (int)(level - 1) / 4;
            int hazardLength = 2 + (int)(level - 1) / 2;

            HazardPattern pattern = Pool<HazardPattern>.Fetch();
            pattern.setSize(2 * safeLength + hazardLength, 2);

            GeneratorUtils.GenerateBonus(Bonus.BonusTypes.Low, 0, 2 * safeLength + hazardLength, pattern);
            GeneratorUtils.GenerateHazard(Hazard.HazardTypes.NoJump, safeLength, safeLength + hazardLength, pattern);

            destination.Add(pattern);
        }
    }
}
