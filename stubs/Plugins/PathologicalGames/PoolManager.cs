// Replacement of the PoolManager plug-in: named SpawnPools that reuse despawned copies of their prefabs.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
    }

    public class SpawnPool : MonoBehaviour
    {
        public string poolName = "";

        private readonly Dictionary<GameObject, List<Transform>> copies = new Dictionary<GameObject, List<Transform>>();

        void Awake()
        {
            PoolManager.Pools[poolName] = this;
        }

        /// <summary>
        /// Reuses a despawned copy of the prefab or makes one under the pool, activates it and
        /// sends OnSpawned.
        /// </summary>
        public Transform Spawn(GameObject prefab, Vector3 pos, Quaternion rot)
        {
            if (!copies.ContainsKey(prefab)) copies[prefab] = new List<Transform>();
            copies[prefab].RemoveAll(t => t == null);
            Transform instance = copies[prefab].Find(t => !t.gameObject.activeSelf);
            if (instance == null)
            {
                instance = Instantiate(prefab, pos, rot, transform).transform;
                copies[prefab].Add(instance);
            }
            else
            {
                instance.position = pos;
                instance.rotation = rot;
                instance.gameObject.SetActive(true);
            }
            instance.gameObject.SendMessage("OnSpawned");
            return instance;
        }

        public void Despawn(Transform instance, float seconds)
        {
            StartCoroutine(DespawnAfter(instance, seconds));
        }

        IEnumerator DespawnAfter(Transform instance, float seconds)
        {
            if (seconds > 0) yield return new WaitForSeconds(seconds);
            if (instance != null && instance.gameObject.activeSelf)
            {
                instance.gameObject.SetActive(false);
                instance.gameObject.SendMessage("OnDespawned");
            }
        }
    }
}
