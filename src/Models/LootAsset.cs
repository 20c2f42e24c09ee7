using UnityEngine;

namespace Models
{
    public class LootAsset : ScriptableObject
    {
        public int BaseLoot;
        public float LootPerProgress;
    }
}
