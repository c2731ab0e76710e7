/*
 * Builds one Easy pattern with weight 2 that holds a row of normal walls between two safe runs.
 * Walls are added first, then low bonuses in the gaps between them, then bonuses on both safe
 * runs. Wall width comes from the global hazard size.
 */
using System.Collections.Generic;
using AvatarNinja2.Logic.Stage.Entities;
using Microsoft.Xna.Framework;
using Quasar.GameUtils.Logic;

namespace AvatarNinja2.Logic.Patterns.Generators
{
  /// <summary>
  /// Generates pattern with increasing amount of normal walls.
  /// </summary>
  class SimpleWallPatternGenerator : HazardPatternGenerator
  {
    public int MinLevel { get { return 3; } }
    public int MaxLevel { get { return int.MaxValue; } }

    public void Generate(uint level, Dictionary<HazardPatternType, List<HazardPattern>> destination) {
      // At level 3 this gives two walls with no gap between them and safe runs of 4. At level 5 it
      // gives three walls with gaps of 1 and safe runs of 5.
      int hazardCount = 1 + (int)(level - 1) / 2;
      int safeLength = 4 + (int)(level - 1) / 4;
      int spaceBetween = (int) (level - 3) / 2;

      float hazard = GameGlobals.HazardSize(Hazard.HazardTypes.Wall).X;

      HazardPattern pattern = Pool<HazardPattern>.Fetch();
      pattern.setSize(2 * safeLength + hazardCount * hazard + (hazardCount - 1) * spaceBetween, 2);

      GeneratorUtils.GenerateBonus(Bonus.BonusTypes.Low, 0, safeLength, pattern);

      for (int i = 0; i < hazardCount; i++) {
        // Wall i starts at safeLength + i·(spaceBetween + width), so consecutive walls are
        // separated by exactly spaceBetween.
        GeneratorUtils.GenerateHazard(Hazard.HazardTypes.Wall, safeLength + i * (spaceBetween + hazard), safeLength + i * (spaceBetween + hazard) + hazard, pattern);
      }

      for (int i = 1; i < hazardCount; i++) {
        // This fills the gap that ends where wall i starts. When spaceBetween is 0, as at level 3,
        // each range has zero length.
        GeneratorUtils.GenerateBonus(Bonus.BonusTypes.Low, safeLength + i * (spaceBetween + hazard) - spaceBetween, safeLength + i * (spaceBetween + hazard), pattern);
      }

      // The last bonus starts where the last wall ends and runs to the full pattern size given to
      // setSize.
      GeneratorUtils.GenerateBonus(Bonus.BonusTypes.Low, safeLength + hazardCount * hazard + (hazardCount - 1) * spaceBetween, 2 * safeLength + hazardCount * hazard + (hazardCount - 1) * spaceBetween, pattern);

      destination[HazardPatternType.Easy].Add(pattern);
    }
  }
}
