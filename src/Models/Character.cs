using System;
using System.Linq;

using UnityEngine;

namespace Models
{
    /// <summary>
    /// An applicant. The resume entries are written in the character's race's language.
    /// </summary>
    [Serializable]
    public class Character
    {
        public string Name;
        public Sprite Picture;
        public Race Race;
        public MissionType MissionType;
        public string[] Proficiencies;
        public string[] Cultures;
        public string[] Dungeons;

        public string GetFormattedProficiencies(Player player) => Format(Proficiencies, player);
        public string GetFormattedCultures(Player player) => Format(Cultures, player);
        public string GetFormattedDungeons(Player player) => Format(Dungeons, player);

        private string Format(string[] entries, Player player) =>
            string.Join(", ", entries.Select(entry => player.Translate(Race, entry)));
    }
}
