/*
 * Builds one Easy pattern with weight 2: a safe run with low bonuses, then a floating log with
 * high bonuses over it, then a second safe run of the same length. Both lengths grow with the
 * level.
 */
using System.Collections.Generic;
using AvatarNinja2.Logic.Stage.Entities;
using Microsoft.Xna.Framework;
using Quasar.GameUtils.Logic;

namespace AvatarNinja2.Logic.Patterns.Generators
{
  /// <summary>
  /// Pattern generator - one floating log that grows longer with the level
  /// </summary>
  class SimpleLogPatternGenerator : HazardPatternGenerator
  {
    public int MinLevel { get { return 1; } }
    public int MaxLevel { get { return int.MaxValue; } }

    public void Generate(uint level, Dictionary<HazardPatternType, List<HazardPattern>> destination) {
      // At level 1 this gives safe runs of 4 and a log of 1, for a length of 9. At level 9 it
      // gives safe runs of 6 and a log of 5, for a length of 17.
      int safeLength = 4 + (int)(level - 1) / 4;
      int hazardLength = 1 + (int)(level - 1) / 2;

      HazardPattern pattern = Pool<HazardPattern>.Fetch();
      pattern.setSize(2 * safeLength + hazardLength, 2);

      GeneratorUtils.GenerateBonus(Bonus.BonusTypes.Low, 0, safeLength, pattern);
      GeneratorUtils.GenerateBonus(Bonus.BonusTypes.High, safeLength, safeLength + hazardLength, pattern);
      GeneratorUtils.GenerateHazard(Hazard.HazardTypes.FloatingLog, safeLength, safeLength + hazardLength, pattern);
      GeneratorUtils.GenerateBonus(Bonus.BonusTypes.Low, safeLength + hazardLength, 2 * safeLength + hazardLength, pattern);

      destination[HazardPatternType.Easy].Add(pattern);
    }
  }
}
