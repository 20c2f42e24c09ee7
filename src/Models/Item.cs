using System;

using UnityEngine;

namespace Models
{
    [Serializable]
    public class Item
    {
        public string FullName;
        public Sprite Picture;
    }
}
