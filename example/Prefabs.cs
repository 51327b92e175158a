// The host's registry of what the game loads from Resources: prefabs, the building collection, blank sprites for missing art.
using UnityEngine;

namespace KingdomHost
{
    public static class Prefabs
    {
        public static void Register()
        {
            Characters.Register();
            Buildings.Register();
            foreach (string icon in new[] { "Hammer_Icon", "Fighting_Icon", "Flower_Icon" })
            {
                string name = icon;
                Resources.Register("UI/" + name, () => new Sprite { name = name });
            }
        }
    }
}
