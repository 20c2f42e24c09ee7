using System.Linq;

using UnityEngine;

namespace Models
{
    public class LevelingAsset : ScriptableObject
    {
        /// <summary>
        /// Total experience for levels 1, 2, ...
        /// </summary>
        public int[] LevelXp;

        /// <summary>
        /// How many levels the experience reaches; level 0 knows no words.
        /// </summary>
        public int GetLevel(int xp) => LevelXp.Count(levelXp => xp >= levelXp);
    }
}
