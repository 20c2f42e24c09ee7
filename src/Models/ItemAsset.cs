using UnityEngine;

namespace Models
{
    public class ItemAsset : ScriptableObject
    {
        public int InventorySize;
        public Item[] Items;
    }
}
