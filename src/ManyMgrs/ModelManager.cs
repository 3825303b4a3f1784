using System.Collections.Generic;
using UnityEngine;
using Memory;

namespace ManyMgrs
{
    /// <summary>
    /// Loads actor skeletons for AvatarMesh. A skeleton prefab is loaded once, kept in the
    /// ModelPool, and each mesh that asked for it gets its own spawned copy (OnSkeletonInit, or
    /// OnEmptyNpcInit for the empty npc skeleton). A copy that arrives after its mesh asked for
    /// another skeleton goes straight back to the pool.
    /// </summary>
    public class ModelManager : ResourceManager<GameObject, ModelManager>
    {
        private Dictionary<AssetIndex, List<AvatarMesh>> _mWaiting = new Dictionary<AssetIndex, List<AvatarMesh>>();

        protected override void OnInitManager(out ResManagerInitDesc desc)
        {
            desc = new ResManagerInitDesc();
            desc.maxZeroRefCnt = 32;
        }

        public void CreateSkeleton(string abName, string resName, AvatarMesh mesh, eAssetLoadQueue queue)
        {
            if (mesh == null || string.IsNullOrEmpty(abName) || string.IsNullOrEmpty(resName))
                return;

            AssetIndex index = new AssetIndex { AssetBundleName = abName, AssetName = resName };
            ModelPool pool = GameObjectPool<ModelPool>.GetInstance();
            if (pool.AssetCache.Exists(index))
            {
                Deliver(mesh, pool.Spawn(index), abName, resName);
                return;
            }

            // The first request starts the load; later ones wait on it.
            List<AvatarMesh> waiting;
            if (_mWaiting.TryGetValue(index, out waiting))
            {
                waiting.Add(mesh);
                return;
            }
            _mWaiting[index] = new List<AvatarMesh> { mesh };
            Load(abName, resName, OnSkeletonLoaded, null, queue);
        }

        void OnSkeletonLoaded(Object rObj, string abName, string resName, object arg)
        {
            AssetIndex index = new AssetIndex { AssetBundleName = abName, AssetName = resName };
            List<AvatarMesh> waiting;
            _mWaiting.TryGetValue(index, out waiting);
            _mWaiting.Remove(index);

            GameObject prefab = rObj as GameObject;
            if (prefab == null)
            {
                Debug.LogErrorFormat("Load skeleton prefab failed. AssetBundleName = {0}, AssetName = {1}", abName, resName);
                return;
            }
            // Spawned copies stay hidden until their mesh takes them.
            prefab.SetActive(false);
            ModelPool pool = GameObjectPool<ModelPool>.GetInstance();
            pool.RegisterAssetIndex(index, prefab, GameObjectPool<ModelPool>.TimeType.Type_Normal);

            if (waiting == null)
                return;
            for (int i = 0; i < waiting.Count; ++i)
            {
                if (waiting[i] != null)
                    Deliver(waiting[i], pool.Spawn(index), abName, resName);
            }
        }

        static void Deliver(AvatarMesh mesh, GameObject skeleton, string abName, string resName)
        {
            if (skeleton == null)
                return;
            if (mesh.GetSkeletonAbName() != abName || mesh.GetSkeletonResName() != resName)
            {
                GameObjectPool<ModelPool>.GetInstance().Despawn(skeleton, true);
                return;
            }
            if (abName == AvatarMesh.EMPTYNPC_ABNAME && resName == AvatarMesh.EMPTYNPC_RESNAME)
            {
                mesh.OnEmptyNpcInit(skeleton);
            }
            else
            {
                skeleton.SetActive(true);
                mesh.OnSkeletonInit(skeleton, abName, resName);
            }
        }
    }
}
