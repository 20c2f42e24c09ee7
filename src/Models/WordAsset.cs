using System;
using System.Linq;

using UnityEngine;

namespace Models
{
    /// <summary>
    /// Level n knows the race's first n * WordsPerLevel words.
    /// </summary>
    public class WordAsset : ScriptableObject
    {
        [Serializable]
        public class RaceWords
        {
            public Race Race;
            public string[] Words;
        }

        public int WordsPerLevel;
        public RaceWords[] Words;

        public string[] GetWords(Race race) => Words.FirstOrDefault(w => w.Race == race)?.Words ?? new string[0];
    }
}
