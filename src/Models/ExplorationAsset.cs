using UnityEngine;

namespace Models
{
    public class ExplorationAsset : ScriptableObject
    {
        public int AdventureDays;
        public float ProgressPerAdventure;
        public int XpPerAdventure;
    }
}
