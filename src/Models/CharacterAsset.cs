using System;
using System.Linq;

using UnityEngine;

namespace Models
{
    public class CharacterAsset : ScriptableObject
    {
        public int DraftSize;
        public Character[] Characters;

        /// <summary>
        /// One draft of DraftSize per day, at most one per inventory item, taken in order from where
        /// the day's first draft falls and wrapping round; never more than all the characters.
        /// </summary>
        public Character[] GetCharactersForDay(int day, int inventoryCount)
        {
            var count = Math.Min(Math.Min(day, inventoryCount) * DraftSize, Characters.Length);
            var start = (day - 1) * DraftSize;
            return Enumerable.Range(start, count).Select(i => Characters[i % Characters.Length]).ToArray();
        }
    }
}
