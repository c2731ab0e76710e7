using System.Collections.Generic;
using AvatarNinja2.Logic.Stage.Entities;
using Quasar.GameUtils.Logic;

namespace AvatarNinja2.Logic.Patterns.Generators
{
    /// <summary>
    /// Rest patterns: coins only, no hazards.
    /// </summary>
    class SimpleBonusPatternGenerator : HazardPatternGenerator
    {
        public int MinLevel { get { return 1; } }
        public int MaxLevel { get { return int.MaxValue; } }

        /// <summary>
        /// A flat line of low coins, and a low line with a raised stretch of high coins in its
        /// middle third. Level 1 gives width 9; the width grows by one every 2 levels.
        /// </summary>
        public void Generate(uint level, Dictionary<HazardPatternType, List<HazardPattern>> destination)
        {
            int width = 9 + (int)(level - 1) / 2;

            HazardPattern pattern = Pool<HazardPattern>.Fetch();
            pattern.setSize(width, 2);
            GeneratorUtils.GenerateBonus(Bonus.BonusTypes.Low, 0, width, pattern);
            destination[HazardPatternType.Rest].Add(pattern);

            pattern = Pool<HazardPattern>.Fetch();
            pattern.setSize(width, 1);
            GeneratorUtils.GenerateBonus(Bonus.BonusTypes.Low, 0, width / 3f, pattern);
            GeneratorUtils.GenerateBonus(Bonus.BonusTypes.High, width / 3f, 2 * width / 3f, pattern);
            GeneratorUtils.GenerateBonus(Bonus.BonusTypes.Low, 2 * width / 3f, width, pattern);
            destination[HazardPatternType.Rest].Add(pattern);
        }
    }
}
