using System.Linq;

using UnityEngine;

namespace Models
{
    /// <summary>
    /// A character sent into the dungeon with an item. It brings back loot named in its race's words.
    /// </summary>
    public class CharacterAdventure
    {
        public Character Character { get; }
        public Item Item { get; }
        public int Xp { get; }
        public float TargetProgress { get; }
        public float Progress { get; private set; }
        public Item[] Loot { get; }

        private readonly int startDay;
        private readonly int adventureDays;

        public CharacterAdventure(Character character, Item item, int startDay, ExplorationAsset exploration,
                                  float dungeonProgress, WordAsset words, LootAsset loot, ItemAsset items)
        {
            Character = character;
            Item = item;
            this.startDay = startDay;
            adventureDays = exploration.AdventureDays;
            Xp = exploration.XpPerAdventure;
            TargetProgress = dungeonProgress + exploration.ProgressPerAdventure;

            var raceWords = words.GetWords(character.Race);
            var count = loot.BaseLoot + (int)(TargetProgress * loot.LootPerProgress);
            Loot = Enumerable.Range(startDay, count).Select(i =>
            {
                var source = items.Items[i % items.Items.Length];
                return new Item { Picture = source.Picture, FullName = raceWords[i % raceWords.Length] + " " + source.FullName };
            }).ToArray();
        }

        public bool HasFinished(int day) => day >= startDay + adventureDays;

        public void ProgressAdventure(int day, float dayDurationSeconds, float timeOfDay)
        {
            Progress = Mathf.Clamp01((day - startDay + timeOfDay / dayDurationSeconds) / adventureDays);
        }
    }
}
