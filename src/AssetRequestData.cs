using UnityEngine;

/// <summary>
/// One request for an asset, or for a whole bundle when the asset name is null. Requests come
/// from CSPool, so Init fills them and ClearAllData resets them for the next use.
/// </summary>
public class AssetRequestData : IPoolObjectInterface
{
    public string mAssetBundleName;
    public string mAssetName;
    public ulong mAssetBundleHash;
    public ulong mAssetHash;
    // Bundle and asset together: requests for the same asset share one load.
    public ulong mHash;
    public ResourceLoadCallback callback;
    public object mArg;
    public eAssetLoadQueue mQueue;
    // Set by AssetBundleManager when the bundle fails to load; empty or null on success.
    public string error;
    // The asset load started from the bundle, and the asset once it is done.
    public AssetBundleRequest assetBase;
    // False once the requester no longer wants the result.
    public bool ArgState;

    public void Init(string abName, string resName, ResourceLoadCallback cb, object arg, ulong abHash, ulong assetHash, eAssetLoadQueue queue)
    {
        mAssetBundleName = abName;
        mAssetName = resName;
        callback = cb;
        mArg = arg;
        mAssetBundleHash = abHash;
        mAssetHash = assetHash;
        mHash = StringToHashPool.GetCombineHash(abName, resName);
        mQueue = queue;
        error = null;
        assetBase = null;
        ArgState = true;
    }

    public void ClearAllData()
    {
        mAssetBundleName = null;
        mAssetName = null;
        callback = null;
        mArg = null;
        mAssetBundleHash = 0;
        mAssetHash = 0;
        mHash = 0;
        error = null;
        assetBase = null;
        ArgState = false;
    }

    public void Destroy()
    {
        ClearAllData();
    }
}
