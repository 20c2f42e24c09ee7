using System;
using System.Linq;

using UnityEngine;

namespace Models
{
    public class LanguageAsset : ScriptableObject
    {
        [Serializable]
        public class RaceAlphabet
        {
            public Race Race;
            public string Alphabet;
        }

        /// <summary>
        /// Per race, the 26 letters that stand for a to z.
        /// </summary>
        public RaceAlphabet[] Alphabets;

        /// <summary>
        /// Each letter a-z becomes the race's letter at the same place, keeping its case; other
        /// characters stay. A race with no alphabet keeps the text.
        /// </summary>
        public string EncryptForLanguage(Race race, string text)
        {
            var alphabet = Alphabets.FirstOrDefault(a => a.Race == race)?.Alphabet;
            if (alphabet == null)
                return text;

            var letters = text.ToCharArray();
            for (var i = 0; i < letters.Length; i++)
            {
                var c = letters[i];
                if (c >= 'a' && c <= 'z')
                    letters[i] = char.ToLowerInvariant(alphabet[c - 'a']);
                else if (c >= 'A' && c <= 'Z')
                    letters[i] = char.ToUpperInvariant(alphabet[c - 'A']);
            }
            return new string(letters);
        }
    }
}
