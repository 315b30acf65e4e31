// Stand-in for PoolManager (PathologicalGames.SpawnPool): reuses despawned copies of prefabs.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public class SpawnPool : MonoBehaviour
    {
        class Item
        {
            public GameObject prefab;
            public Transform copy;
            public bool despawned;
        }

        List<Item> items;

        void Awake()
        {
            items = new List<Item>();
        }

        /// <summary>
        /// The copy is not sent the OnSpawned message that PoolManager sends, and Despawn likewise
        /// sends no OnDespawned.
        /// </summary>
        public Transform Spawn(GameObject prefab, Vector3 pos, Quaternion rot)
        {
            if (items == null)
            {
                items = new List<Item>();
            }
            items.RemoveAll(i => !i.copy);
            Item item = items.Find(i => i.despawned && i.prefab == prefab);
            if (item == null)
            {
                GameObject go = Instantiate(prefab, pos, rot);
                item = new Item { prefab = prefab, copy = go.transform };
                items.Add(item);
                return item.copy;
            }
            item.despawned = false;
            item.copy.position = pos;
            item.copy.rotation = rot;
            item.copy.gameObject.SetActive(true);
            return item.copy;
        }

        public void Despawn(Transform instance)
        {
            Item item = items == null ? null : items.Find(i => i.copy == instance);
            if (item != null)
            {
                item.despawned = true;
            }
            instance.gameObject.SetActive(false);
        }
    }
}
