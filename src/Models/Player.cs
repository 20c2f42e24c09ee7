using System;
using System.Collections.Generic;
using System.Linq;

namespace Models
{
    /// <summary>
    /// The player's items and dungeon progress, and per race the experience that unlocks that race's
    /// words.
    /// </summary>
    public class Player
    {
        public List<Item> Inventory = new List<Item>();
        public float DungeonProgress;

        private readonly LevelingAsset levelingAsset;
        private readonly LanguageAsset languageAsset;
        private readonly WordAsset wordAsset;
        private readonly Dictionary<Race, int> xp = new Dictionary<Race, int>();

        public Player(LevelingAsset levelingAsset, LanguageAsset languageAsset, WordAsset wordAsset)
        {
            this.levelingAsset = levelingAsset;
            this.languageAsset = languageAsset;
            this.wordAsset = wordAsset;
        }

        /// <summary>
        /// True when the race's level changed.
        /// </summary>
        public bool AddXp(Race race, int amount)
        {
            var before = GetLevel(race);
            xp[race] = xp.GetValueOrDefault(race) + amount;
            return GetLevel(race) != before;
        }

        public string[] GetLevelWords(Race race)
        {
            var level = GetLevel(race);
            return KnownWords(race, level).Skip((level - 1) * wordAsset.WordsPerLevel).ToArray();
        }

        /// <summary>
        /// Known words stay; any other word is written in the race's language.
        /// </summary>
        public string Translate(Race race, string text)
        {
            var known = KnownWords(race, GetLevel(race));
            return string.Join(" ", text.Split(' ').Select(word =>
                known.Contains(word, StringComparer.OrdinalIgnoreCase) ? word : languageAsset.EncryptForLanguage(race, word)));
        }

        private int GetLevel(Race race) => levelingAsset.GetLevel(xp.GetValueOrDefault(race));

        private IEnumerable<string> KnownWords(Race race, int level) =>
            wordAsset.GetWords(race).Take(level * wordAsset.WordsPerLevel);
    }
}
