/*
 * Loads VfxDefCollection assets and hands their define arrays to AvatarMesh requesters through
 * OnVfxCollectionInit. A request for an already cached array is answered at once. Otherwise the
 * requester joins a per-asset wait list, and only the first requester starts the load. When
 * loading completes, the array is stored in _poolVfx, the loaded asset is released to the resource
 * manager and each waiting mesh is served.
 */
using System.Collections.Generic;
using UnityEngine;
using Memory;

public class VfxDefCollectionMgr : ResourceManager<VfxDefCollection, VfxDefCollectionMgr>
{
    protected override void OnInitManager(out ResManagerInitDesc desc)
    {
        desc = new ResManagerInitDesc();
        desc.maxZeroRefCnt = 32;
        _assetLoadList = new Dictionary<AssetIndex, List<AvatarMesh>>();
    }


    #region Outer Interface

    Dictionary<Memory.AssetIndex, List<AvatarMesh>> _assetLoadList;
    public void CreateVfxCollection(string abName, string resName, AvatarMesh mesh)
    {
        Memory.AssetIndex assetIndex = new Memory.AssetIndex();
        assetIndex.AssetBundleName = abName;
        assetIndex.AssetName = resName;
        VfxDefine[] cdata = GetVfxCollection(assetIndex);
        if (cdata != null)
        {
            mesh.OnVfxCollectionInit(cdata, abName, resName);
            return;
        }

        if (!_assetLoadList.ContainsKey(assetIndex))
        {
            List<AvatarMesh> sfxLoadList = new List<AvatarMesh>();
            sfxLoadList.Add(mesh);
            _assetLoadList.Add(assetIndex, sfxLoadList);

            // Only the first requester starts the load; the callback serves all requesters from
            // the wait list rather than through the mesh passed as the argument.
            Load(abName, resName, OnVfxCollectionLoaded, mesh);
        }
        else
        {
            List<AvatarMesh> meshList = _assetLoadList[assetIndex];
            meshList.Add(mesh);
        }
    }

    void OnVfxCollectionLoaded(Object rObj, string abName, string resName, object arg)
    {

        VfxDefCollection vfxCollection = rObj as VfxDefCollection;
        if (vfxCollection == null)
        {
            Debug.LogErrorFormat("Load SfxCollection prefab object failed. AssetBundleName = {0}, AssetName = {1}",
                     abName, resName);
            return;
        }
        Memory.AssetIndex assetIndex = new Memory.AssetIndex();
        assetIndex.AssetBundleName = abName;
        assetIndex.AssetName = resName;
        VfxDefine[] collectionData = GetVfxCollection(assetIndex);
        // Only the first completed load registers the array, since AddVfxCollection would throw on
        // an existing key. The asset is released while its allDefines array stays referenced from
        // the cache.
        if (collectionData == null)
        {
            AddVfxCollection(assetIndex, vfxCollection.allDefines);
            Release(abName, resName, vfxCollection);

            collectionData = vfxCollection.allDefines;
        }

        if (_assetLoadList.ContainsKey(assetIndex))
        {
            for (int j = 0; j < _assetLoadList[assetIndex].Count; j++)
            {
                AvatarMesh inst = _assetLoadList[assetIndex][j];
                if (inst == null)
                    continue;
                inst.OnVfxCollectionInit(collectionData, abName, resName);
            }
            _assetLoadList.Remove(assetIndex);
        }
    }
    #endregion

    Dictionary<Memory.AssetIndex, VfxDefine[]> _poolVfx = new Dictionary<AssetIndex, VfxDefine[]>();

    public void AddVfxCollection(AssetIndex key, VfxDefine[] data)
    {
        _poolVfx.Add(key, data);
    }

    /// <summary>
    /// Returns null for assets not yet loaded.
    /// </summary>
    public VfxDefine[] GetVfxCollection(AssetIndex key)
    {
        VfxDefine[] ret = null;
        if (_poolVfx.TryGetValue(key, out ret))
            return ret;
        return null;
    }
}
