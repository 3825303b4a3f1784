/*
 * Sets up object pooling on a persistent GameObject. Awake creates one PoolManager spawn pool per
 * entry of poolNames, currently only "Effect", and parents its group under this object. It also
 * adds child objects that host the Memory visual-effect, model and avatar-mesh pools. The static
 * helpers find a pool name by the integer value of a PoolType, so they depend on Awake having run;
 * PoolType.Count marks the end of the enum and names no pool. CreatePoolTools registers a prefab,
 * SpwanObject and DeSpwanObject move instances in and out, and DestoryPool retires a prefab pool.
 */
using PathologicalGames;
using UnityEngine;

public class ObjectPools : MonoBehaviour
{
    static private string[] poolNames = new string[] { "Effect" };
    void Awake()
    {
        DontDestroyOnLoad(this);
        for (int i = 0; i < poolNames.Length; i++)
        {
            PathologicalGames.PoolManager.Pools.Create(poolNames[i]);
            PathologicalGames.PoolManager.Pools[poolNames[i]].dontDestroyOnLoad = true;
            PathologicalGames.PoolManager.Pools[poolNames[i]].group.parent = this.transform;
            PathologicalGames.PoolManager.Pools[poolNames[i]].group.localPosition = Vector3.zero;
        }

        GameObject visualEffectPool = new GameObject("VisualEffectPool", typeof(Memory.VisualEffectPool));
        visualEffectPool.transform.parent = this.transform;
        GameObject modelPool = new GameObject("ModelPool", typeof(Memory.ModelPool));
        modelPool.transform.parent = this.transform;
        GameObject avatarMeshPool = new GameObject("AvatarMeshPool", typeof(Memory.AvatarMeshPool));
        avatarMeshPool.transform.parent = this.transform;

    }

    public enum PoolType
    {

        Effect,
        Count
    }

    void Start()
    {

    }

    public static PathologicalGames.PrefabPool CreatePoolTools(GameObject prefab, int limitAmount, int cullDelay, ObjectPools.PoolType type, string abName, string resName, System.Action<string, string, GameObject> deleter)
    {
        // createPool is true when the spawn pool already holds a prefab pool for this prefab. In
        // that case null is returned, so null means the prefab was registered earlier.
        bool createPool = (PathologicalGames.PoolManager.Pools[poolNames[(int)type]].GetPrefabPool(prefab.transform) == null) ? false : true;
        if (createPool)
        {
            return null;
        }
        PathologicalGames.PrefabPool perfabpool = new PathologicalGames.PrefabPool(prefab.transform);
        // Nothing is preloaded. Despawned instances above zero are culled after cullDelay, at most
        // 200 per pass. A positive limitAmount caps live instances, while zero or less leaves them
        // unlimited.
        perfabpool.preloadAmount = 0;

        perfabpool.cullDespawned = true;
        perfabpool.cullAbove = 0;
        perfabpool.cullDelay = cullDelay;
        perfabpool.cullMaxPerPass = 200;


        if (limitAmount > 0)
        {
            perfabpool.limitInstances = true;
            perfabpool.limitAmount = limitAmount;
        }
        else
            perfabpool.limitInstances = false;
        // The deleter, with abName and resName, is attached after the prefab pool is registered.
        PathologicalGames.PoolManager.Pools[poolNames[(int)type]].CreatePrefabPool(perfabpool);
        perfabpool.SetDeleter(abName, resName, deleter);
        return perfabpool;
    }

    public static Transform SpwanObject(GameObject Instance, ObjectPools.PoolType type, Vector3 pos, Quaternion quat)
    {
        var pool0 = PathologicalGames.PoolManager.Pools;
        // Returns null when the named pool does not exist yet, for example before Awake;
        // DeSpwanObject and GetPoolByType make the same check.
        if (pool0.ContainsKey(poolNames[(int)type]))
        {
            return pool0[poolNames[(int)type]].Spawn(Instance.transform, pos, quat);
        }
        return null;
    }

    public static void DeSpwanObject(GameObject Instance, ObjectPools.PoolType type, float delayInSeconds = 0)
    {
        var pool0 = PathologicalGames.PoolManager.Pools;
        if (pool0.ContainsKey(poolNames[(int)type]))
        {
            pool0[poolNames[(int)type]].Despawn(Instance.transform, delayInSeconds);
        }
    }

    public static SpawnPool GetPoolByType(ObjectPools.PoolType type)
    {
        var pool0 = PathologicalGames.PoolManager.Pools;
        if (pool0.ContainsKey(poolNames[(int)type]))
        {
            return pool0[poolNames[(int)type]];
        }
        return null;
    }

    public static void ClearPoolObject(ObjectPools.PoolType type)
    {
    }

    public static void ClearAllPoolObject()
    {
    }

    /// <summary>
    /// 销毁PerfabPool
    /// </summary>
    /// <param name="type"></param>
    /// <param name="prefab"></param>
    public static void DestoryPool(ObjectPools.PoolType type,GameObject prefab)
    {
        // Indexes the pool without a ContainsKey check, unlike the spawn helpers. A found prefab
        // pool is told DestroyOnUse, and the pool count is logged either way.
        PathologicalGames.PrefabPool pool = PathologicalGames.PoolManager.Pools[poolNames[(int)type]].GetPrefabPool(prefab.transform);
        if (pool != null)
            pool.DestroyOnUse();
        Debug.Log(PathologicalGames.PoolManager.Pools[poolNames[(int)type]].Count);
    }

    void Update()
    {

    }
}
