// Stand-in for the pooling asset's PoolingSystem: named items pre-spawned as inactive children, handed out and taken back.
using System;
using System.Collections.Generic;
using UnityEngine;

public class PoolingSystem : MonoBehaviour
{
    [Serializable]
    public class PoolingItem
    {
        public string itemName;
        public GameObject prefab;
        /// <summary>Copies spawned at start (defaultPoolAmount when 0); the game may reuse it as a counter afterwards.</summary>
        public int amount;
    }

    public PoolingItem[] poolingItems = new PoolingItem[0];
    public int defaultPoolAmount = 10;

    Dictionary<string, List<GameObject>> pool;
    Dictionary<string, GameObject> prefabs;

    void Awake()
    {
        Fill();
    }

    /// <summary>Spawns each item's copies once, in item order, so each item owns a block of children.</summary>
    void Fill()
    {
        if (pool != null)
        {
            return;
        }
        pool = new Dictionary<string, List<GameObject>>();
        prefabs = new Dictionary<string, GameObject>();
        foreach (PoolingItem item in poolingItems)
        {
            List<GameObject> copies = new List<GameObject>();
            int count = item.amount > 0 ? item.amount : defaultPoolAmount;
            for (int i = 0; i < count; i++)
            {
                copies.Add(Spawn(item.prefab));
            }
            pool[item.itemName] = copies;
            prefabs[item.itemName] = item.prefab;
        }
    }

    GameObject Spawn(GameObject prefab)
    {
        GameObject copy = Instantiate(prefab, transform);
        copy.SetActive(false);
        return copy;
    }

    /// <summary>An inactive copy of the item, spawned anew when all are in use; null for an unknown name.</summary>
    GameObject Take(string itemName)
    {
        Fill();
        List<GameObject> copies;
        if (itemName == null || !pool.TryGetValue(itemName, out copies))
        {
            Debug.LogWarning("PoolingSystem " + name + " has no item " + itemName);
            return null;
        }
        copies.RemoveAll(c => c == null);
        GameObject copy = copies.Find(c => !c.activeSelf);
        if (copy == null)
        {
            copy = Spawn(prefabs[itemName]);
            copies.Add(copy);
        }
        return copy;
    }

    public GameObject InstantiateAPS(string itemName)
    {
        GameObject copy = Take(itemName);
        if (copy != null)
        {
            copy.SetActive(true);
        }
        return copy;
    }

    public GameObject InstantiateAPS(string itemName, Vector3 position, Quaternion rotation)
    {
        return InstantiateAPS(itemName, position, rotation, null);
    }

    public GameObject InstantiateAPS(string itemName, Vector3 position, Quaternion rotation, GameObject parent)
    {
        GameObject copy = Take(itemName);
        if (copy == null)
        {
            return null;
        }
        if (parent != null)
        {
            copy.transform.SetParent(parent.transform);
        }
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        copy.SetActive(true);
        return copy;
    }

    public static void DestroyAPS(GameObject myobject)
    {
        myobject.SetActive(false);
    }

    public static void PlayEffect(GameObject particleEffect, int particlesAmount)
    {
        particleEffect.SetActive(true);
        ParticleSystem particles = particleEffect.GetComponent<ParticleSystem>();
        if (particles != null)
        {
            particles.Emit(particlesAmount);
        }
    }

    public static void PlaySound(GameObject soundSource)
    {
        soundSource.SetActive(true);
        AudioSource source = soundSource.GetComponent<AudioSource>();
        if (source != null)
        {
            source.Play();
        }
    }
}
