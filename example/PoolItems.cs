// The host's prefabs for the main scene's pool items: particles, minimap markers, the loot chest, the finder's panel and the cannonball.
using HyperLuminalGames;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;

namespace KingdomHost
{
    public static class PoolItems
    {
        /// <summary>
        /// The prefab of a pool item, built outside the scene. A name it does not know is a
        /// minimap marker: the building markers are named after the building's English text.
        /// </summary>
        public static GameObject Make(string itemName)
        {
            return Resources.BuildAsset(() => Build(itemName));
        }

        static GameObject Build(string itemName)
        {
            if (itemName == "CitizenLocationPanel")
            {
                return Panel(itemName);
            }
            GameObject go = new GameObject(itemName);
            switch (itemName)
            {
                case "DeathParticles1":
                case "EnemyDeath":
                    go.AddComponent<ParticleSystem>();
                    go.AddComponent<DisableAfter>().duration = 3f;
                    break;
                case "TargetParticles":
                    go.AddComponent<ParticleSystem>();
                    go.AddComponent<FollowTarget>();
                    go.AddComponent<DisableAfter>().duration = 3f;
                    break;
                case "EnemyParticles":
                    go.AddComponent<ParticleSystem>();
                    go.AddComponent<FollowGameObject>();
                    break;
                case "LootChest":
                    Chest(go);
                    break;
                case "CannonBall_Rigidbody":
                    // The drag brings the cannon's shot down within a few units of the aim.
                    go.AddComponent<MeshRenderer>();
                    go.AddComponent<Rigidbody>().drag = 0.9f;
                    go.AddComponent<SphereCollider>().isTrigger = true;
                    go.AddComponent<CannonBall>();
                    break;
                default:
                    go.AddComponent<FollowTarget>();
                    go.AddComponent<Location>();
                    break;
            }
            return go;
        }

        /// <summary>A chest to tap: child 0 the lid, the last two the gold and the glow it shows while open.</summary>
        static void Chest(GameObject go)
        {
            go.tag = "Chest";
            BoxCollider box = go.AddComponent<BoxCollider>();
            box.size = new Vector3(1.2f, 1f, 0.8f);
            box.center = new Vector3(0, 0.5f, 0);
            go.AddComponent<Animator>().enabled = false;
            go.AddComponent<Chest>();
            Child("Lid", go, new Vector3(0, 0.8f, -0.4f));
            Child("Gold", go, new Vector3(0, 1f, 0)).AddComponent<ParticleSystem>();
            Child("Glow", go, new Vector3(0, 1f, 0)).AddComponent<ParticleSystem>();
            go.transform.GetChild(1).gameObject.SetActive(false);
            go.transform.GetChild(2).gameObject.SetActive(false);
        }

        /// <summary>An entry of the citizen finder: a button whose child 0 is the portrait and child 1 the name.</summary>
        static GameObject Panel(string itemName)
        {
            GameObject go = new GameObject(itemName, typeof(RectTransform));
            go.AddComponent<Image>();
            go.AddComponent<Button>();
            GameObject portrait = new GameObject("Portrait", typeof(RectTransform));
            portrait.transform.SetParent(go.transform, false);
            portrait.AddComponent<Image>();
            GameObject label = new GameObject("Name", typeof(RectTransform));
            label.transform.SetParent(go.transform, false);
            label.AddComponent<Text>();
            return go;
        }

        static GameObject Child(string name, GameObject parent, Vector3 position)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            go.transform.localPosition = position;
            return go;
        }
    }
}
