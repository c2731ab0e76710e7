/*
 * Adds Hard patterns built around middle walls. MinLevel reports 6. There are two families, one
 * with one hazard slot at weight 2 and one with two slots at weight 1. Each slot is either low,
 * with HighWood and low bonuses, or high, with FloatingLog and high bonuses, so n slots give 2^n
 * variants. The first slot also gets a Wall in its middle. Each variant is a pooled HazardPattern,
 * sized to its length, filled from front to back and added to the Hard list.
 */
using System;
using System.Collections.Generic;
using AvatarNinja2.Logic.Stage.Entities;
using Quasar.GameUtils.Logic;
using BonusTypes = AvatarNinja2.Logic.Stage.Entities.Bonus.BonusTypes;
using HazardTypes = AvatarNinja2.Logic.Stage.Entities.Hazard.HazardTypes;

namespace AvatarNinja2.Logic.Patterns.Generators
{
	class MiddleWallPatternGenerator : HazardPatternGenerator
	{
		public int MinLevel
		{
			get { return 6; }
		}

		public int MaxLevel
		{
			get { return int.MaxValue; }
		}

		public void Generate(uint level, Dictionary<HazardPatternType, List<HazardPattern>> destination)
		{
			// The Hard key must already be in the dictionary, or the indexer throws
			// KeyNotFoundException.
			GeneratePattern(level, 1, 2, destination[HazardPatternType.Hard]);
			GeneratePattern(level, 2, 1, destination[HazardPatternType.Hard]);
		}

		private void GeneratePattern(uint level, int hazardCount, int weight, List<HazardPattern> destination)
		{
			// Level 6 gives initial 5, space 3, innerSpace 2 and between 5. Integer division drops
			// the remainders.
			int initial = 4 + ((int)level - 1) / 4;
			int space = 1 + ((int)level - 1) / 2;
			int innerSpace = space - 1;
			int between = 4 + ((int)level - 1) / 4;
			// One variant per low/high combination: 2 for one slot, 4 for two.
			int patternCount = (int)Math.Pow(2,hazardCount);

			for (int i = 0; i < patternCount; i++)
			{
				// For level 6 with two slots this is 2*5 + 2*3 + 5*1 = 21, which is where the
				// trailing bonus ends.
				int length = 2 * initial + hazardCount * space + between * (hazardCount - 1);
				BonusTypes highBonus = BonusTypes.High;
				BonusTypes lowBonus = BonusTypes.Low;

				HazardPattern hp = Pool<HazardPattern>.Fetch();
				hp.setSize(length, weight);

				// The leading stretch from 0 to initial carries only low bonuses.
				GeneratorUtils.GenerateBonus(lowBonus, 0.0f, initial, hp);

				int position = initial;

				bool mixed = false;
				// The loop step moves position past each slot. Between slots, position also moves
				// by between.
				for (int n = 0; n < hazardCount; position += space, n++)
				{
					if (n > 0)
					{
						GeneratorUtils.GenerateBonus(lowBonus, position, position + between, hp);
						position += between;
					}

					// Bit n of i chooses the slot's kind. With i = 2, slot 0 is low (0) and slot 1
					// is high (1).
					int type = (int)(i / Math.Pow(2, n)) % 2;
					switch (type)
					{
						case 0:	// Wall
							if (n == 0)
							{
								// The first slot is split around a one-unit Wall. With position 5
								// and space 3, innerSpace/2 is 1, giving HighWood on 5-6 and 7-8
								// and the Wall on 6-7.
								GeneratorUtils.GenerateBonus(lowBonus, position, position + innerSpace / 2, hp);
								GeneratorUtils.GenerateBonus(lowBonus, position + innerSpace / 2 + 1, position + space, hp);
								GeneratorUtils.GenerateHazard(HazardTypes.HighWood, position, position + innerSpace / 2, hp);
								GeneratorUtils.GenerateHazard(HazardTypes.HighWood, position + innerSpace / 2 + 1, position + space, hp);
								GeneratorUtils.GenerateHazard(HazardTypes.Wall, position + innerSpace / 2, position + innerSpace / 2 + 1, hp, 1);
							}
							else
							{
								GeneratorUtils.GenerateBonus(lowBonus, position, position + space, hp);
								GeneratorUtils.GenerateHazard(HazardTypes.HighWood, position, position + space, hp);
							}
							break;
						case 1:	// Space
							if (n == 0)
							{
								GeneratorUtils.GenerateBonus(highBonus, position, position + innerSpace / 2, hp);
								GeneratorUtils.GenerateBonus(highBonus, position + innerSpace / 2 + 1, position + space, hp);
								GeneratorUtils.GenerateHazard(HazardTypes.FloatingLog, position, position + innerSpace / 2, hp);
								GeneratorUtils.GenerateHazard(HazardTypes.FloatingLog, position + innerSpace / 2 + 1, position + space, hp);
								GeneratorUtils.GenerateHazard(HazardTypes.Wall, position + innerSpace / 2, position + innerSpace / 2 + 1, hp, 1);
							}
							else
							{
								GeneratorUtils.GenerateBonus(highBonus, position, position + space, hp);
								GeneratorUtils.GenerateHazard(HazardTypes.FloatingLog, position, position + space, hp);
							}
							break;
					}
				}

				if (!mixed)
				{
					// The trailing stretch, from where the last slot ends to the pattern length,
					// gets low bonuses. At level 6 with two slots that is 16-21.
					GeneratorUtils.GenerateBonus(lowBonus, position, length, hp);
					destination.Add(hp);
				}
			}
		}
	}
}
