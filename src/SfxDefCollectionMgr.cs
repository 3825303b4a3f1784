/*
 * Loads sound definition collections from asset bundles for avatar meshes and caches their arrays
 * by bundle and asset name. A request for a cached collection calls the mesh back at once.
 * Otherwise the mesh is queued under its key, and only the first request for a key starts a load,
 * so concurrent requests share one load. When the load finishes, the definitions are cached, the
 * loaded asset is released, and each queued non-null mesh receives the array.
 */
using System.Collections.Generic;
using UnityEngine;

public class SfxDefCollectionMgr : ResourceManager<SfxDefCollection, SfxDefCollectionMgr>
{
    protected override void OnInitManager(out ResManagerInitDesc desc)
    {
        desc = new ResManagerInitDesc();
        desc.maxZeroRefCnt = 64;
        _assetLoadList = new Dictionary<Memory.AssetIndex, List<AvatarMesh>>();
    }

    public void CreateSfxCollection(string abName, string resName, AvatarMesh mesh)
    {
        var key = new Memory.AssetIndex { AssetBundleName = abName, AssetName = resName };
        var res = GetSfxCollection(key);
        if (res != null)
        {
            //already loaded
            mesh.OnSfxCollectionInit(res, abName, resName);
            return;
        }

        List<AvatarMesh> tmp;
        if (!_assetLoadList.ContainsKey(key))
        {
            tmp = new List<AvatarMesh>();
            tmp.Add(mesh);
            _assetLoadList.Add(key, tmp);
            Load(abName, resName, OnSfxCollectionLoaded, mesh);
        }
        else
        {
            tmp = _assetLoadList[key];
            tmp.Add(mesh);
        }
    }

    /// <summary>
    /// Callback for the load started in CreateSfxCollection; if the result is not a collection, it
    /// logs and returns without calling the queued meshes.
    /// </summary>
    void OnSfxCollectionLoaded(Object rObj, string abName, string resName, object arg)
    {
        var obj = rObj as SfxDefCollection;
        if (obj == null)
        {
            Debug.LogErrorFormat("Load SfxCollection prefab object failed. AssetBundleName = {0}, AssetName = {1}",
                abName, resName);
            return;
        }

        var key = new Memory.AssetIndex { AssetBundleName = abName, AssetName = resName };
        var data = GetSfxCollection(key);
        // Only the first result for a key is cached and released; if the key is already cached,
        // the cached array is handed out instead.
        if (data == null)
        {
            AddSfxCollection(key, obj.allDefines);
            Release(abName, resName, obj);
            data = obj.allDefines;
        }
        if (_assetLoadList.ContainsKey(key))
        {
            for (int i = 0; i < _assetLoadList[key].Count; i++)
            {
                AvatarMesh mesh = _assetLoadList[key][i];
                if (mesh == null)
                    continue;

                mesh.OnSfxCollectionInit(data, abName, resName);
            }
            // Removing the key lets a later request that is not cached start a new load.
            _assetLoadList.Remove(key);
        }

    }

    public void AddSfxCollection(Memory.AssetIndex key, SfxDefine[] data)
    {
        // Dictionary.Add throws if the key is already cached.
        _poolSfx.Add(key, data);
    }

    public SfxDefine[] GetSfxCollection(Memory.AssetIndex key)
    {
        SfxDefine[] res = null;
        if (_poolSfx.TryGetValue(key, out res))
            return res;
        return null;
    }


    //记录所有的声音文件
    private Dictionary<Memory.AssetIndex, SfxDefine[]> _poolSfx = new Dictionary<Memory.AssetIndex, SfxDefine[]>();
    private Dictionary<Memory.AssetIndex, List<AvatarMesh>> _assetLoadList;
}
