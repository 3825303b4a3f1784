// Stands in for the PoolManager asset-store plug-in (namespace PathologicalGames): PoolManager.Pools
// holds named SpawnPools; a SpawnPool hands out copies of a prefab, taking back despawned ones first, and
// culls idle copies. Written from ObjectPools' calls, on the engine stand-in.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }

    public sealed class SpawnPoolsDict : Dictionary<string, SpawnPool>
    {
        /// <summary>Makes a pool on a new object of that name plus "Pool"; its transform is the pool's group.</summary>
        public SpawnPool Create(string poolName)
        {
            GameObject owner = new GameObject(poolName + "Pool");
            SpawnPool pool = owner.AddComponent<SpawnPool>();
            pool.poolName = poolName;
            this[poolName] = pool;
            return pool;
        }
    }

    public sealed class SpawnPool : MonoBehaviour
    {
        public string poolName = "";
        private readonly List<PrefabPool> prefabPools = new List<PrefabPool>();

        public bool dontDestroyOnLoad
        {
            get { return keep; }
            set { keep = value; if (value) DontDestroyOnLoad(gameObject); }
        }
        private bool keep;

        public Transform group
        {
            get { return transform; }
        }

        /// <summary>How many copies are out (spawned) across all of this pool's prefabs.</summary>
        public int Count
        {
            get
            {
                int count = 0;
                foreach (PrefabPool prefabPool in prefabPools)
                    count += prefabPool.spawned.Count;
                return count;
            }
        }

        public PrefabPool GetPrefabPool(Transform prefab)
        {
            foreach (PrefabPool prefabPool in prefabPools)
                if (prefabPool.prefab == prefab)
                    return prefabPool;
            return null;
        }

        public void CreatePrefabPool(PrefabPool prefabPool)
        {
            if (GetPrefabPool(prefabPool.prefab) != null)
                return;
            prefabPool.owner = this;
            prefabPools.Add(prefabPool);
            for (int i = 0; i < prefabPool.preloadAmount; i++)
                prefabPool.Despawned(prefabPool.NewCopy());
        }

        /// <summary>A despawned copy is reused before a new one is made; null when the prefab's limit is reached.</summary>
        public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
        {
            PrefabPool prefabPool = GetPrefabPool(prefab);
            if (prefabPool == null)
            {
                prefabPool = new PrefabPool(prefab);
                CreatePrefabPool(prefabPool);
            }
            return prefabPool.Spawn(pos, rot);
        }

        public void Despawn(Transform instance, float seconds)
        {
            if (seconds > 0f)
                StartCoroutine(DespawnLater(instance, seconds));
            else
                Despawn(instance);
        }

        public void Despawn(Transform instance)
        {
            foreach (PrefabPool prefabPool in prefabPools)
                if (prefabPool.spawned.Contains(instance))
                {
                    prefabPool.Despawned(instance);
                    return;
                }
        }

        private IEnumerator DespawnLater(Transform instance, float seconds)
        {
            yield return new WaitForSeconds(seconds);
            if (instance != null)
                Despawn(instance);
        }

        internal void Remove(PrefabPool prefabPool)
        {
            prefabPools.Remove(prefabPool);
        }

        private void Update()
        {
            foreach (PrefabPool prefabPool in prefabPools.ToArray())
                prefabPool.Cull();
        }
    }

    public sealed class PrefabPool
    {
        public Transform prefab;
        public int preloadAmount = 1;
        public bool limitInstances;
        public int limitAmount = 100;
        public bool cullDespawned;
        public int cullAbove = 50;
        public int cullDelay = 60;
        public int cullMaxPerPass = 5;

        internal SpawnPool owner;
        internal readonly List<Transform> spawned = new List<Transform>();
        private readonly List<Transform> despawned = new List<Transform>();
        private float lastCull;
        private bool destroyOnUse;
        private string abName;
        private string resName;
        private Action<string, string, GameObject> deleter;

        public PrefabPool(Transform prefab)
        {
            this.prefab = prefab;
        }

        /// <summary>deleter is told the bundle and resource names of each copy the pool destroys.</summary>
        public void SetDeleter(string abName, string resName, Action<string, string, GameObject> deleter)
        {
            this.abName = abName;
            this.resName = resName;
            this.deleter = deleter;
        }

        /// <summary>Destroys the idle copies now, each spawned copy when it comes back, and leaves the pool.</summary>
        public void DestroyOnUse()
        {
            destroyOnUse = true;
            foreach (Transform copy in despawned)
                DestroyCopy(copy);
            despawned.Clear();
            if (spawned.Count == 0 && owner != null)
                owner.Remove(this);
        }

        internal Transform Spawn(Vector3 pos, Quaternion rot)
        {
            Transform copy;
            if (despawned.Count > 0)
            {
                copy = despawned[despawned.Count - 1];
                despawned.RemoveAt(despawned.Count - 1);
            }
            else
            {
                if (limitInstances && spawned.Count >= limitAmount)
                    return null;
                copy = NewCopy();
            }
            copy.position = pos;
            copy.rotation = rot;
            spawned.Add(copy);
            // This stub only turns the copy back on. PoolManager's SpawnPool also sends the copy
            // an OnSpawned message.
            copy.gameObject.SetActive(true);
            return copy;
        }

        internal Transform NewCopy()
        {
            Transform copy = UnityEngine.Object.Instantiate(prefab, owner.group);
            copy.name = prefab.name + (spawned.Count + despawned.Count + 1).ToString("000");
            return copy;
        }

        internal void Despawned(Transform copy)
        {
            spawned.Remove(copy);
            if (destroyOnUse)
            {
                DestroyCopy(copy);
                if (spawned.Count == 0)
                    owner.Remove(this);
                return;
            }
            // This stub only turns the copy off and puts it back under the group. PoolManager's
            // SpawnPool also sends the copy an OnDespawned message.
            copy.gameObject.SetActive(false);
            copy.parent = owner.group;
            if (despawned.Count == 0)
                lastCull = Time.time;
            despawned.Add(copy);
        }

        /// <summary>Once copies have idled cullDelay seconds, destroys those above cullAbove, cullMaxPerPass at a time.</summary>
        internal void Cull()
        {
            if (!cullDespawned || despawned.Count <= cullAbove || Time.time - lastCull < cullDelay)
                return;
            lastCull = Time.time;
            for (int i = 0; i < cullMaxPerPass && despawned.Count > cullAbove; i++)
            {
                Transform copy = despawned[0];
                despawned.RemoveAt(0);
                DestroyCopy(copy);
            }
        }

        private void DestroyCopy(Transform copy)
        {
            if (deleter != null)
                deleter(abName, resName, copy.gameObject);
            UnityEngine.Object.Destroy(copy.gameObject);
        }
    }
}
