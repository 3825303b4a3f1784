/*
 * Tracks the loading of a named asset bundle as an enumerator that a coroutine can yield on. The
 * abstract base fixes the interface. The simulate variant reports done at once with full progress.
 * The request variant keeps yielding until something outside calls SetLoadComplete, and reads its
 * progress from an AssetBundleCreateRequest attached through SetWWW. Completion follows the flag
 * alone, not the state of the request.
 */
using System;
using System.Collections;
using UnityEngine;
using Object = UnityEngine.Object;

public abstract class AssetBundleOperaBase : IEnumerator
{
    /// <summary>
    /// Always null, so a coroutine yielding this object waits only on MoveNext.
    /// </summary>
    public object Current { get { return null; } }
    public abstract void Reset();
    public abstract string GetBuddleName();
    public abstract bool MoveNext();
    public abstract bool IsDone();
    public abstract float GetProcess();
    public abstract void SetLoadComplete();
    public abstract void SetWWW(AssetBundleCreateRequest www);
}

public class AssetBundleReqOperaSimulate : AssetBundleOperaBase
{
    private string assetBundleName;

    public AssetBundleReqOperaSimulate( string name )
    {
        assetBundleName = name;
    }

    public override string GetBuddleName()
    {
        return assetBundleName;
    }

    public override void Reset()
    {       
    }

    public override bool IsDone()
    {
        return true;
    }

    public override float GetProcess()
    {
        return 1.0f;
    }

    /// <summary>
    /// Returning false at once means a coroutine yielding this object does not wait a frame.
    /// </summary>
    public override bool MoveNext()
    {
        return false;
    }

    public override void SetLoadComplete()
    {
    }

    public override void SetWWW(AssetBundleCreateRequest www)
    {
    }
}


public class AssetBundleReqOpera : AssetBundleOperaBase
{
    /// <summary>
    /// Set only by SetLoadComplete and cleared by Reset; both IsDone and MoveNext read it.
    /// </summary>
    private bool complete = false;
    private string assetBundleName;
    private AssetBundleCreateRequest _mWWW;

    public AssetBundleReqOpera(string name)
    {
        assetBundleName = name;
    }

    public override string GetBuddleName()
    {
        return assetBundleName;
    }

    public override void SetLoadComplete()
    {
        complete = true;
    }

    public override void Reset()
    {
        complete = false;
    }

    public override bool IsDone()
    {
        return complete;
    }

	/// <summary>
	/// True while the flag is unset, so a coroutine yielding this object resumes each frame until
	/// SetLoadComplete is called.
	/// </summary>
	public override bool MoveNext()
	{
        if (complete == false)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public override float GetProcess()
    {
        // With no create request attached, progress follows the flag: 0 before completion and 1
        // after it.
        if (_mWWW == null)
        {
            if (complete == false)
            {
                return 0.0f;
            }
            else
            {
                return 1.0f;
            }
        }

        // If reading progress throws, the method falls through and reports 1.
        try
        {
            return _mWWW.progress;
        }
        catch (System.Exception)
        {
        }
        return 1.0f;
    }

    /// <summary>
    /// Attaching a request changes only what GetProcess reports; it does not mark completion.
    /// </summary>
    public override void SetWWW(AssetBundleCreateRequest www)
    {
        _mWWW = www;
    }
}
