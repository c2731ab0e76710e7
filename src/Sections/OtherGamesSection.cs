/*
 * Fills the inherited other-games list with ten entries, added in a fixed sequence when the
 * section is constructed. Each entry passes a display title, a translated description, three
 * numbers, a base image key ending in _BA, and a list of four image keys that share that prefix
 * with suffixes 0 to 3.
 */
using AvatarNinja2;
using AvatarNinja2.Sections;
using Quasar.GameUtils.OtherGames;
using Quasar.Language;
using System.Collections.Generic;

namespace AvatarNinja2.Sections
{
    class OtherGamesSection : Quasar.GameUtils.OtherGames.OtherGamesSection
    {
        /// <summary>
        /// previousSectionId goes unchanged to the base class together with the game's antialias
        /// pass; this class keeps no fields of its own.
        /// </summary>
        public OtherGamesSection(int previousSectionId) :
            base(previousSectionId, AvatarNinja2Game.AntialiasPass)
        {
            #region List All the other games
            // Description keys are translated here, at construction, so each text is in the
            // language that is active when the section is built.
            otherGames.AddItem(
                "Little Racers",
                "LITTLE_RACERS_DESCRIPTION".Translate(),
                3,
                2009,
                240,
                "LR_BA",
                new List<string>() { "LR_0", "LR_1", "LR_2", "LR_3" });

            otherGames.AddItem(
                "Wool",
                "WOOL_DESCRIPTION".Translate(),
                11,
                2009,
                80,
                "Wool_BA",
                new List<string>() { "Wool_0", "Wool_1", "Wool_2", "Wool_3" });

            otherGames.AddItem(
                "MotorHEAT",
                "MOTORHEAT_DESCRIPTION".Translate(),
                2,
                2010,
                80,
                "MH_BA",
                new List<string>() { "MH_0", "MH_1", "MH_2", "MH_3" });

            otherGames.AddItem(
                "Avatar Ninja!",
                "AVATARNINJA_DESCRIPTION".Translate(),
                5,
                2010,
                80,
                "AN_BA",
                new List<string>() { "AN_0", "AN_1", "AN_2", "AN_3" });

            otherGames.AddItem(
                "Avatar Bump!",
                "AVATARBUMP_DESCRIPTION".Translate(),
                12,
                2010,
                80,
                "AB_BA",
                new List<string>() { "AB_0", "AB_1", "AB_2", "AB_3" });

            otherGames.AddItem(
                "Zombie Football Carnage",
                "ZOMBIEFOOTBALL_DESCRIPTION".Translate(),
                2,
                2011,
                80,
                "ZFC_BA",
                new List<string>() { "ZFC_0", "ZFC_1", "ZFC_2", "ZFC_3" });

            otherGames.AddItem(
                "Infinity Danger",
                "INFINITY_DANGER_DESCRIPTION".Translate(),
                3,
                2011,
                80,
                "ID_BA",
                new List<string>() { "ID_0", "ID_1", "ID_2", "ID_3" });

            otherGames.AddItem(
                "Inflamous",
                "INFLAMOUS_DESCRIPTION".Translate(),
                3,
                2011,
                80,
                "IF_BA",
                new List<string>() { "IF_0", "IF_1", "IF_2", "IF_3" });

            // This entry and the next pass 240 as the fifth argument, as the first entry does,
            // while the other entries pass 80.
            otherGames.AddItem(
                "Avatar Farm!",
                "AVATARFARM_DESCRIPTION".Translate(),
                8,
                2011,
                240,
                "AF_BA",
                new List<string>() { "AF_0", "AF_1", "AF_2", "AF_3" });

            // A new entry takes the same shape: a description key for Translate and five image
            // keys that share one new prefix.
            otherGames.AddItem(
                "Raventhorne",
                "RAVENTHORNE_DESCRIPTION".Translate(),
                8,
                2011,
                240,
                "RT_BA",
                new List<string>() { "RT_0", "RT_1", "RT_2", "RT_3" });
            #endregion
        }
    }
}
