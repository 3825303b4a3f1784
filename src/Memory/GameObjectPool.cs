/*
 * Keeps one pool of GameObject instances per AssetIndex, with a single instance per concrete
 * subclass recorded in Awake. RegisterAssetIndex must run first: it stores the prefab in
 * AssetCache and creates the spawned list, idle list and timing entry that Spawn and Despawn index
 * into. Spawn hands out an idle instance or instantiates the prefab, and Despawn moves the object
 * back to the idle list. Despawning starts a coroutine that, every CullDelay seconds, destroys
 * idle instances of Normal indices left untouched too long. When none of an index's instances are
 * out, it drops the prefab through ReleaseAsset; a level-loaded message does the same for Level
 * indices.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Memory
{
    public class GameObjectPool <PoolT> : MonoBehaviour
        where PoolT : GameObjectPool<PoolT>
    {
        /// <summary>
        /// Number of idle instances across all indices: Push adds one, while Pop and CleanPool
        /// subtract. The cull coroutine keeps running while this is above zero.
        /// </summary>
        private int _gameObjectCountInPool;
        /// <summary>
        /// Lifetime category and last-use time per index, refreshed by Spawn and Despawn. CleanPool
        /// never removes entries, so a later re-registration keeps the old entry and ignores the
        /// new type.
        /// </summary>
        private readonly Dictionary<AssetIndex, PoolTime> _poolTimes = new Dictionary<AssetIndex, PoolTime>();

        /// <summary>
        /// Set when the cull coroutine starts and cleared when it ends, so Push never runs two of
        /// them at once.
        /// </summary>
        private bool cullingActive;
        public AssetCache AssetCache { get; private set; }

        public const int CullThreshold = 0;
        /// <summary>
        /// Seconds between cull passes, and also the age past which a Normal index counts as
        /// unused.
        /// </summary>
        public const float CullDelay = 60.0f;

        /// <summary>
        /// Returns the instance stored by Awake; it is null until some pool of this type has woken.
        /// </summary>
        public static PoolT GetInstance()
        {
            return _instance as PoolT;
        }

        /// <summary>
        /// Called by CleanPool after an index's idle instances are destroyed and none are out, just
        /// before the prefab is deleted from AssetCache.
        /// </summary>
        protected virtual void ReleaseAsset(string abName, string resName, GameObject res)
        {
            
        }

        public GameObject Spawn(AssetIndex assetIndex)
        {
            if (assetIndex == null)
            {
                Debug.LogError("Invalid AssetIndex to spawn");
                return null;
            }

            if (assetIndex.IsNullOrEmpty())
            {
                Debug.LogError("Asset Index is empty");
                return null;
            }

            // The timing entry read below exists because RegisterAssetIndex creates it together
            // with this cache entry.
            if(!AssetCache.Exists(assetIndex))
            {
                Debug.LogErrorFormat("AssetCache doesn't have AssetIndex {0}", assetIndex);
                return null;
            }

            // Refreshing the time delays culling of this index by at least another CullDelay.
            _poolTimes[assetIndex].time = Time.time;

            return Pop(assetIndex);
        }

        public void Despawn(GameObject spawnedObject, bool deactive = true)
        {
            if (spawnedObject == null)
            {
                Debug.LogError("Invalid spawned object to despawn.");
                return;
            }

            var item = spawnedObject.GetComponent<GameObjectPoolItem>();
            if (item == null)
            {
                Debug.LogError("GameObject isn't spawned by Pool");
                return;
            }

            var assetIndex = item.AssetIndex;

            // An object whose index was released or never registered is destroyed instead of
            // pooled.
            if (assetIndex == null || !AssetCache.Exists(assetIndex))
            {
                Destroy(spawnedObject);
                return;
            }

            _poolTimes[assetIndex].time = Time.time;

            var despawns = _poolDespawns[assetIndex];
            // With deactive false the object stays active in the idle list, but it is still
            // reparented under the pool.
            Push(despawns, spawnedObject, deactive);

            var spawns = _poolSpawns[assetIndex];
            // Remove searches the spawned list linearly and does nothing if the object is not
            // found.
            if (spawns.Count > 0)
            {
                spawns.Remove(spawnedObject);
            }
        }

        /// <summary>
        /// Normal indices are cleaned by age, Level indices when a level loads, and Permanent ones
        /// by neither path here.
        /// </summary>
        public enum TimeType
        {
            Type_Normal,
            Type_Level,
            Type_Permanent
        }

        public class PoolTime
        {
            public TimeType type;
            public float time;
        }
        
        public void RegisterAssetIndex(AssetIndex assetIndex, GameObject prefabObject, TimeType type = TimeType.Type_Normal)
        {
            if (assetIndex == null)
            {
                Debug.LogError("Invalid asset index register");
                return;
            }
            if (prefabObject == null)
            {
                Debug.LogError("Invalid prefabObject register");
                return;
            }

            if (assetIndex.IsNullOrEmpty())
            {
                Debug.LogError("AssetIndex is empty");
                return;
            }

            // Duplicates are rejected here, so the guards below only skip containers left over
            // from an earlier registration of the same index.
            if (AssetCache.Exists(assetIndex))
            {
                Debug.LogErrorFormat("Duplicate asset index register {0}", assetIndex);
                return;
            }

            AssetCache.Set(assetIndex, prefabObject);

            if (!_poolDespawns.ContainsKey(assetIndex))
            {
                _poolDespawns.Add(assetIndex, new LinkedList<GameObject>());
            }

            if (!_poolSpawns.ContainsKey(assetIndex))
            {
                _poolSpawns.Add(assetIndex, new LinkedList<GameObject>());
            }

            if (!_poolTimes.ContainsKey(assetIndex))
            {
                _poolTimes.Add(assetIndex, new PoolTime{type = type, time = Time.time});
            }
        }

        /// <summary>
        /// Idle instances come from the front of the list, and Push appends at the back, so the
        /// oldest-returned instance is reused first. A reused object is not reactivated or
        /// repositioned here, so the caller gets it in the state Despawn left it.
        /// </summary>
        private GameObject Pop(AssetIndex assetIndex)
        {
            var resAsset = AssetCache.Get(assetIndex);
            if (resAsset == null)
            {
                return null;
            }
            var despawnList = _poolDespawns[assetIndex];

            if (despawnList.Count > 0)//回收池里有对象
            {
                var node = despawnList.First;
                despawnList.RemoveFirst();
                _gameObjectCountInPool--;
                _poolSpawns[assetIndex].AddLast(node.Value);
                return node.Value;
            }
            else
            {
                // New instances start at the origin under the pool. The added GameObjectPoolItem
                // lets Despawn find the index again.
                var go = Instantiate(resAsset,Vector3.zero,Quaternion.identity, transform);
                var goPoolItem = go.AddComponent<GameObjectPoolItem>();// or find it on component is a little better than add it
                goPoolItem.AssetIndex = assetIndex;
                _poolSpawns[assetIndex].AddLast(go);
                return go;
            }
        }

        private void Push(LinkedList<GameObject> list, GameObject spawnedGameObject, bool deactive = true)
        {
            if (deactive)
            {
                spawnedGameObject.SetActive(false);
            }
            // Parenting back under the pool also moves the object out of whatever hierarchy it was
            // spawned into.
            spawnedGameObject.transform.parent = this.transform;
            list.AddLast(spawnedGameObject);
            _gameObjectCountInPool++;
            if (!cullingActive && _gameObjectCountInPool > 0)
            {
                cullingActive = true;
                StartCoroutine(CullUnsedObjects());
            }
        }
        
        /// <summary>
        /// The first pass runs one CullDelay after the first Push. If idle instances survive
        /// because their indices are Level, Permanent or recently used, it keeps polling every
        /// CullDelay seconds.
        /// </summary>
        private IEnumerator CullUnsedObjects()
        {
            yield return new WaitForSeconds(CullDelay);

            while (_gameObjectCountInPool > 0)
            {
                CleanPoolsByTime();

                if (_gameObjectCountInPool <= 0)
                    break;

                yield return new WaitForSeconds(CullDelay);
            }

            cullingActive = false;
            yield return null;
        }

        /// <summary>
        /// Example: an index last touched at t=100 qualifies once Time.time exceeds 160. Since
        /// passes are CullDelay apart, it may sit idle for almost two delays before it is cleaned.
        /// </summary>
        private void CleanPoolsByTime()
        {
            foreach (var pair in _poolTimes)
            {
                if (pair.Value.type == TimeType.Type_Normal && pair.Value.time + CullDelay < Time.time)
                {
                    CleanPool(pair.Key);                    
                }
            }        
        }

        private void CleanPoolsByLevel()
        {
            foreach (var pair in _poolTimes)
            {
                if (pair.Value.type == TimeType.Type_Level)
                {
                    CleanPool(pair.Key);
                }
            } 
        }

        /// <summary>
        /// All idle instances are always destroyed. The prefab is released only when no instance of
        /// this index is still out; otherwise the cache entry stays and Spawn keeps working.
        /// </summary>
        private void CleanPool(AssetIndex index)
        {
            var despawn = _poolDespawns[index];
            while (despawn.Count > 0)
            {
                var goInPool = despawn.First.Value;
                despawn.RemoveFirst();
                Destroy(goInPool);
                _gameObjectCountInPool--;
            }

            var spawns = _poolSpawns[index];
            if (spawns.Count == 0)
            {
                var res = AssetCache.Get(index);
                if (res != null)
                {
                    ReleaseAsset(index.AssetBundleName, index.AssetName, res);
                    AssetCache.Del(index);
                }
            }
        }
        
        /// <summary>
        /// The instance lists and cache are created here rather than at declaration, so calls
        /// before Awake fail on null.
        /// </summary>
        private void Awake()
        {
            _poolDespawns = new Dictionary<AssetIndex, LinkedList<GameObject>>();
            _poolSpawns = new Dictionary<AssetIndex, LinkedList<GameObject>>();
            AssetCache = new AssetCache();
            _gameObjectCountInPool = 0;

            _instance = this;

            // Subscribing here ties Level cleanup to every later level-loaded message.
            GameMessage<MSG_LevelLoaded>.msgHandlers += GameMessageOnMsgHandlers;
        }

        void GameMessageOnMsgHandlers (MSG_LevelLoaded param)
        {
            StartCoroutine(CleanAssetCache());
        }

        private IEnumerator CleanAssetCache()
        {
            // Waiting for the end of the frame runs the Level cleanup after the rest of that
            // frame's work.
            yield return new WaitForEndOfFrame();
            CleanPoolsByLevel();
        }

        private Dictionary<AssetIndex, LinkedList<GameObject>> _poolSpawns;
        private Dictionary<AssetIndex, LinkedList<GameObject>> _poolDespawns;
        /// <summary>
        /// A static field in a generic class exists once per constructed type, so ModelPool and
        /// VisualEffectPool each keep their own instance.
        /// </summary>
        protected static GameObjectPool<PoolT> _instance;
    }
}
