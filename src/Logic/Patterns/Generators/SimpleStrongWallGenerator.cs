using System.Collections.Generic;
using AvatarNinja2.Logic.Stage.Entities;
using Quasar.GameUtils.Logic;

namespace AvatarNinja2.Logic.Patterns.Generators
{
  /// <summary>
  /// Pattern generator with increasingly lengh strong wall separated by single safe intervals.
  /// </summary>
  class SimpleStrongWallGenerator : HazardPatternGenerator
  {
    public int MinLevel { get { return 1; } }
    public int MaxLevel { get { return int.MaxValue; } }

    /// <summary>
    /// Level 5 gives 2 * 14 plus the strong-wall width.
    /// </summary>
    public static float PatternWidth(uint level) {
      return 2 * (12 + (int)(level - 1) / 2) + GameGlobals.HazardSize(Hazard.HazardTypes.StrongWall).X;
    }

    public void Generate(uint level, Dictionary<HazardPatternType, List<HazardPattern>> destination) {
      // The safe run grows by one every two levels, as PatternWidth reserves: 12 at level 1, 16
      // at level 10.
      int safeLength = 12 + (int)(level - 1) / 2;
      float hazardLength = GameGlobals.HazardSize(Hazard.HazardTypes.StrongWall).X;

      HazardPattern pattern = Pool<HazardPattern>.Fetch();
      pattern.setSize(2 * safeLength + hazardLength, 2);

      GeneratorUtils.GenerateBonus(Bonus.BonusTypes.Low, 0, safeLength, pattern);
      GeneratorUtils.GenerateHazard(Hazard.HazardTypes.StrongWall, safeLength, safeLength + hazardLength, pattern);
      GeneratorUtils.GenerateBonus(Bonus.BonusTypes.Low, safeLength + hazardLength, 2 * safeLength + hazardLength, pattern);

      // Goes to the StrongWall list, not to the Easy list.
      destination[HazardPatternType.StrongWall].Add(pattern);
    }
  }
}
