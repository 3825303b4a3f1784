/*
 * Loads avatar mesh assets and hands them to AvatarMesh components, keeping each loaded holder in
 * a pool keyed by bundle and asset name. A request for a pooled holder initialises the mesh at
 * once. Otherwise the first request for a key starts the load, and later requests for that key
 * only join its waiting list. When the load completes, the holder is pooled, every waiting mesh is
 * initialised, and the waiting entries for that key are dropped.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Memory;

namespace ManyMgrs
{
    public class AvatarMeshManager : ResourceManager<AvatarMeshHolder, AvatarMeshManager>
    {
        private Dictionary<AssetIndex, AvatarMeshHolder> _poolMesh = new Dictionary<AssetIndex, AvatarMeshHolder>();
        /// <summary>
        /// _assetLoadList and _assetLoadArgs run in parallel: entry i of a key's mesh list pairs
        /// with entry i of its arg list, so the two are added to and removed together.
        /// </summary>
        private Dictionary<AssetIndex, List<AvatarMesh>> _assetLoadList;
        private Dictionary<AssetIndex, List<AvatarMesh.MeshLoadArg>> _assetLoadArgs = new Dictionary<AssetIndex, List<AvatarMesh.MeshLoadArg>>();

        protected override void OnInitManager(out ResManagerInitDesc desc)
        {
            desc = new ResManagerInitDesc();
            desc.maxZeroRefCnt = 4;

            _assetLoadList = new Dictionary<AssetIndex, List<AvatarMesh>>();
        }
        //创建“皮肤动画mesh”
        public void CreateMesh(string abName, string resName, int part, eAssetLoadQueue queue, AvatarMesh mesh)
        {
            // Lookups build a fresh AssetIndex from the two names, so finding an existing entry
            // depends on AssetIndex comparing by those names.
            AssetIndex index = new AssetIndex { AssetBundleName = abName, AssetName = resName };
            AvatarMeshHolder holder = this.GetMeshHolder(index);
            AvatarMesh.MeshLoadArg arg = new AvatarMesh.MeshLoadArg(part, mesh.gameObject);
            if (holder != null)
            {
                mesh.OnSkinMeshInit(holder, arg, abName, resName);
            }
            else
            {
                if (!_assetLoadList.ContainsKey(index))
                {
                    //加载前加入列表
                    List<AvatarMesh> list = new List<AvatarMesh>();
                    list.Add(mesh);
                    _assetLoadList.Add(index, list);
                    _assetLoadArgs[index] = new List<AvatarMesh.MeshLoadArg> { arg };

                    // Each waiting mesh keeps its own arg, so it is initialised with its own part
                    // and game object.
                    Load(abName, resName, OnSkinMeshLoaded, arg, queue);
                }
                else
                {
                    //加入到该资源已有加载列表
                    List<AvatarMesh> list = _assetLoadList[index];
                    list.Add(mesh);
                    _assetLoadArgs[index].Add(arg);
                }
            }
        }
        private void OnSkinMeshLoaded(UnityEngine.Object rObj, string abName, string resName, System.Object arg)
        {
            AvatarMeshHolder holder = rObj as AvatarMeshHolder;
            if (holder == null)
            {
                Debug.LogErrorFormat("Load SfxCollection prefab object failed. AssetBundleName = {0}, AssetName = {1}",
                                     abName,
                                     resName);
                AssetIndex failedIndex = new AssetIndex { AssetBundleName = abName, AssetName = resName };
                // On failure the waiting lists are dropped, so the meshes that were waiting are
                // never initialised and a later request for the key starts a new load.
                _assetLoadList.Remove(failedIndex);
                _assetLoadArgs.Remove(failedIndex);
                return;
            }
            AvatarMesh.MeshLoadArg loadArg = arg as AvatarMesh.MeshLoadArg;
            if (loadArg == null)
            {
                Debug.LogError("loadArg == null");
                return;
            }
            AssetIndex index = new AssetIndex { AssetBundleName = abName, AssetName = resName };

            AvatarMeshHolder newholder = GetMeshHolder(index);
            // The pool is checked first because AddMeshHolder uses Dictionary.Add, which throws on
            // a key already present.
            if (newholder == null)
            {
                this.AddMeshHolder(index, holder);
                newholder = holder;
            }

            if (_assetLoadList.ContainsKey(index))
            {
                List<AvatarMesh.MeshLoadArg> args = _assetLoadArgs[index];
                for (int i = 0; i < _assetLoadList[index].Count; i++)
                {
                    AvatarMesh mesh = _assetLoadList[index][i];
                    // Null meshes are skipped, and the index still keeps each remaining mesh
                    // paired with its own arg.
                    if (mesh != null)
                    {
                        mesh.OnSkinMeshInit(newholder, args[i], abName, resName);
                    }
                }
                _assetLoadList.Remove(index);
                _assetLoadArgs.Remove(index);
            }
        }

        public void AddMeshHolder(AssetIndex key, AvatarMeshHolder data)
        {
            this._poolMesh.Add(key, data);
        }
        public AvatarMeshHolder GetMeshHolder(AssetIndex key)
        {
            AvatarMeshHolder holder = null;
            if (this._poolMesh.TryGetValue(key, out holder))
            {
                return holder;
            }
            return null;
        }
    }
}

/// <summary>
/// The asset type the manager loads and pools; its fields reach AvatarMesh through OnSkinMeshInit.
/// </summary>
public class AvatarMeshHolder : ScriptableObject
{
    public string[] boneNames;
    public Material mat;
    public Mesh mesh;
    public BindObject[] bindObjects;
}
