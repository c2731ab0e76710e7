/*
 * Builds every multi-hazard pattern for a level and adds them to the pool lists keyed by
 * difficulty. Each call of GeneratePattern enumerates all 3^hazardCount combinations of three
 * hazard kinds, so two hazards give 9 candidates. The digits of the loop index in base 3 choose
 * each slot's hazard. Every pattern has the layout safe run, hazard, wall gap, hazard, and so on,
 * then a closing safe run, and low bonuses fill every non-hazard stretch. A candidate that uses a
 * kind not allowed at its level is cleared and returned to the pool instead of being added. The
 * Easy list gets one-hazard and two-hazard sets whose wood and log hazards are halved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AvatarNinja2.Logic.Stage.Entities;
using Microsoft.Xna.Framework;
using Quasar.GameUtils.Logic;

namespace AvatarNinja2.Logic.Patterns.Generators
{
  /// <summary>
  /// Generates complex patterns from level 4 and higher.
  /// </summary>
  class AdvancedPatternGenerator : HazardPatternGenerator
  {
    public int MinLevel { get { return 4; } }
    public int MaxLevel { get { return int.MaxValue; } }

    public void Generate(uint level, Dictionary<HazardPatternType, List<HazardPattern>> destination) {
      // Two-hazard sets go to the Hard and Medium lists, each holding all 9 combinations.
      GeneratePattern(level, 2, 1, destination[HazardPatternType.Hard], false);
      GeneratePattern(level, 2, 1, destination[HazardPatternType.Medium], false);
      GeneratePattern(level, 1, 1, destination[HazardPatternType.Easy], true);
      GeneratePattern(level, 2, 1, destination[HazardPatternType.Easy], true);
    }

    private void GeneratePattern(uint level, int hazardCount, int weight, List<HazardPattern> destination, bool easy) {
      // At level 4 this gives safeLength 4, hazardLength 2 and wallSpace 4. Two hazards then give
      // patternLength 2·4 + 2·2 + 4·1 = 16.
      int safeLength = 4 + (int)(level - 1) / 4;
      int hazardLength = 1 + (int)(level - 1) / 2;
      int wallSpace = 4 + (int)(level - 1) / 4;

      for (int j = 0, cnt = (int)Math.Pow(3, hazardCount); j < cnt; j++) {
        int patternLength = 2 * safeLength + hazardCount * (hazardLength) + wallSpace * (hazardCount - 1);

        Bonus.BonusTypes high = Bonus.BonusTypes.High;
        Bonus.BonusTypes low = Bonus.BonusTypes.Low;

        HazardPattern pattern = Pool<HazardPattern>.Fetch();
        pattern.setSize(patternLength, weight);

        GeneratorUtils.GenerateBonus(low, 0, safeLength, pattern);

        int pos = safeLength;
        bool rejected = false;
        for (int i = 0; i < hazardCount; i++, pos += (hazardLength)) {
          if (i > 0) {
            GeneratorUtils.GenerateBonus(low, pos, pos + wallSpace, pattern);
            pos += wallSpace;
          }

          // This reads digit i of j in base 3. For example, j = 5 gives digit 2 (wall) for slot 0
          // and digit 1 (floating log) for slot 1.
          int hz = (j / (int)Math.Pow(3, i)) % 3;
          switch (hz) {
            case 0:
              if (level < 2) rejected = true;
              GeneratorUtils.GenerateBonus(low, pos, pos + (hazardLength), pattern);
              // In easy mode the hazard covers only the first hazardLength/2 units, using integer
              // division: 2 becomes 1 and 1 becomes 0. The high or low bonus still spans the whole
              // slot.
              GeneratorUtils.GenerateHazard(Hazard.HazardTypes.HighWood, pos, pos + (easy ? hazardLength / 2 : hazardLength), pattern);
              break;
            case 1:
              GeneratorUtils.GenerateBonus(high, pos, pos + (hazardLength), pattern);
              GeneratorUtils.GenerateHazard(Hazard.HazardTypes.FloatingLog, pos, pos + (easy ? hazardLength / 2 : hazardLength), pattern);
              break;
            case 2:
              if (level < 3) rejected = true;
              // The gap between wall pieces grows by one every four levels: it is 1 at level 4 and
              // 2 at level 7.
              int wallSpacing = 1 + (int)(level - 3) / 4;
              GeneratorUtils.GenerateHazard(Hazard.HazardTypes.Wall, pos, pos + (hazardLength), pattern, wallSpacing);
              break;
          }
        }

        // Rejected patterns go back to the pool empty, so that later Fetch calls reuse them.
        if (rejected) {
          pattern.Clear();
          Pool<HazardPattern>.Insert(pattern);
        } else {
          // At this point pos equals patternLength − safeLength, so this final low bonus fills
          // exactly the closing safe run.
          GeneratorUtils.GenerateBonus(low, pos, patternLength, pattern);
          destination.Add(pattern);
        }
      }
    }
  }
}
