/*
 * Wraps asynchronous asset and scene loads as enumerators a coroutine can yield on. The base class
 * builds MoveNext and the public isDone, progress, asset and allAssets properties on abstract
 * hooks, so each subclass only adapts one kind of operation. One subclass wraps an
 * AssetBundleRequest for bundle assets. Another is a placeholder for a missing bundle that is done
 * at once with null results. The third wraps a scene load.
 */
using System;
using System.Collections;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.SceneManagement;

public abstract class LoadAssetOperaBase : IEnumerator
{
    public object Current
    {
        get{ return null;}
    }

    public void Reset()
    {
        OnReset();
    }

	/// <summary>
	/// Keeps yielding while the operation is not done, so the coroutine resumes once per frame
	/// until IsDone turns true.
	/// </summary>
	public bool MoveNext()
	{
        if (IsDone() == false)
        {
            return true;
        }
        else
        {
            return false;
        }
	}

    public bool isDone
    {
        get{ return IsDone(); }
    }

    public float progress
    {
        get { return GetProgress(); }
    }

    public Object asset
    {
        get { return GetMainAsset(); }
    }

    public Object[] allAssets
    {
        get { return GetAssets(); }
    }

    protected abstract bool IsDone();
    protected abstract void OnReset();
    protected abstract float GetProgress();
    protected abstract Object GetMainAsset();
    protected abstract Object[] GetAssets();
}

public class LoadAssetOperaStandard : LoadAssetOperaBase
{
    private AssetBundleRequest req;

    /// <summary>
    /// Each constructor starts its load at once: a single named asset, all assets of one type, or
    /// every asset in the bundle.
    /// </summary>
    public LoadAssetOperaStandard(AssetBundle bundle, string name)
    {
        req = bundle.LoadAssetAsync(name);
    }
    
    public LoadAssetOperaStandard(AssetBundle bundle, Type type)
    {
        req = bundle.LoadAllAssetsAsync(type);
    }

    public LoadAssetOperaStandard(AssetBundle bundle)
    {
        req = bundle.LoadAllAssetsAsync();
    }

    protected override bool IsDone()
    {
        return req.isDone;
    }

    protected override void OnReset()
    {
    }

    protected override Object[] GetAssets()
    {
        return req.allAssets;
    }

    protected override Object GetMainAsset()
    {
        return req.asset;
    }

    protected override float GetProgress()
    {
        return req.progress;
    }
}

public class LoadAssetOperaNull : LoadAssetOperaBase
{
    /// <summary>
    /// Logs an error naming the missing bundle when built, then behaves as a finished load.
    /// </summary>
    public LoadAssetOperaNull(string abName)
    {
        UnityEngine.Debug.LogError(string.Format("No assetbundle named {0}", abName));
    }

    protected override bool IsDone()
    {
        return true;
    }

    protected override float GetProgress()
    {
        return 1.0f;
    }

    protected override Object[] GetAssets()
    {
        return null;
    }

    protected override Object GetMainAsset()
    {
        return null;
    }

    protected override void OnReset()
    {
    }
}

public class LoadLevelOperaStandard : LoadAssetOperaBase
{
    private AsyncOperation _mAsyncOpera;

    public LoadLevelOperaStandard(string levelName, bool isAdditive)
    {
        if (isAdditive)
        {
            _mAsyncOpera = SceneManager.LoadSceneAsync(levelName, LoadSceneMode.Additive);
        }
        else
        {
            _mAsyncOpera = SceneManager.LoadSceneAsync(levelName);
        }

        // With activation held back, Unity stops the load at progress 0.9 and isDone stays false
        // until the caller sets allowSceneActivation to true through GetAsyncOpera, so a coroutine
        // yielding this object waits until then.
        _mAsyncOpera.allowSceneActivation = false;
    }

    protected override bool IsDone()
    {
        if (_mAsyncOpera == null)
        {
            return true;
        }

        return _mAsyncOpera.isDone;
    }

    protected override Object[] GetAssets()
    {
        return null;
    }

    protected override Object GetMainAsset()
    {
        return null;
    }

    protected override float GetProgress()
    {
        return _mAsyncOpera.progress;
    }

    protected override void OnReset()
    {
    }

    /// <summary>
    /// Exposes the operation so the caller can allow scene activation.
    /// </summary>
    public AsyncOperation GetAsyncOpera()
    {
        return _mAsyncOpera;
    }
}
