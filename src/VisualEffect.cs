/*
 * Base for a pooled visual effect instance: it keeps the asset identity, group, placement and
 * elapsed time, while a subclass supplies the effect object and the start and end behavior. PlayAt
 * and PlayOn record where to play and then call OnPlayStart. Update, driven from outside each
 * frame, advances time, follows a bound object and ends playback once a non-looping duration has
 * passed. Dispose returns any effect object to the VisualEffectPool pool and marks the instance,
 * so later play and stop calls do nothing.
 */
using UnityEngine;
using System;
using Memory;

public abstract class VisualEffect : IDisposable
{
    public VfxDesc VfxDescription
    {
        get
        {
            return VfxDesc;
        }
        // Changing the description while playing is refused with an error, since Update reads its
        // duration, loop and bind flags.
        set
        {
            if (IsPlaying)
            {
                Debug.LogError("effect must be stopped before setting desc");
                return;
            }
            VfxDesc = value;
        }
    }

    public string AssetBundleName { get; private set; }
    public string AssetName { get; private set; }
    public VisualEffectGroup EffectGroup { get; private set; }
    public VisualEffect.EffectLoadedCallback LoadedCallback { get; private set; }
    public bool IsPlaying { get; protected set; }
    /// <summary>
    /// Becomes true only once a subclass assigns EffectObject.
    /// </summary>
    public bool IsLoaded { get { return EffectObject != null; } }
    public bool IsDisposed { get; private set; }
    protected GameObject EffectObject;
    protected float PlayingTime;
    protected GameObject BindObject;
    protected Vector3 PlayPosition;
    protected Quaternion PlayRotation;
    protected VfxDesc VfxDesc;
    private Vector3 _mBindOffset;

    public void SetDesc(VfxDesc desc)
    {
        if (IsPlaying)
        {
            Debug.LogError("effect must be stopped before setting desc");
            return;
        }
        VfxDescription = desc;
    }

    public void PlayAt(Vector3 position, Quaternion rotation)
    {
        if (IsDisposed)
        {
            return;
        }
        // With the bind object cleared, a description with bindActive set makes the first Update
        // treat the target as lost and end playback.
        BindObject = null;
        PlayRotation = rotation;
        PlayPosition = position;
        OnPlayStart();
    }

    public void PlayOn(GameObject o, Vector3 offset)
    {
        if (IsDisposed)
        {
            return;
        }
        BindObject = o;
        _mBindOffset = offset;
        // TransformDirection rotates the offset into the object's local axes, so the effect keeps
        // the same spot relative to the object's facing.
        PlayPosition = o.transform.position + o.transform.TransformDirection(_mBindOffset);
        PlayRotation = o.transform.rotation;
        OnPlayStart();
    }

    public void Stop()
    {
        if (IsDisposed)
        {
            return;
        }
        OnPlayEnd();
    }

    public void Hide()
    {
        if (!IsDisposed && IsLoaded)
        {
            // Moves the object far below the scene instead of deactivating it; the object stays
            // active.
            EffectObject.transform.position = new Vector3(0f, -1000f, 0f);
        }
    }

    public void Reset()
    {
        if (!IsDisposed && IsLoaded)
        {
            foreach (Animator animator in EffectObject.GetComponentsInChildren<Animator>())
            {
                animator.Rebind();
            }
        }
    }

    public void Update(float t)
    {
        if (IsDisposed)
        {
            return;
        }
        if (!IsLoaded)
        {
            return;
        }
        if (!IsPlaying)
        {
            return;
        }
        PlayingTime += t;
        if (VfxDescription.bindActive)
        {
            if (BindObject != null && BindObject.activeInHierarchy)
            {
                EffectObject.transform.position = BindObject.transform.position + BindObject.transform.TransformDirection(_mBindOffset);
                if (VfxDescription.bindRotate)
                {
                    EffectObject.transform.rotation = BindObject.transform.rotation;
                }
            }
            else
            {
                // A bound object that was destroyed or deactivated ends the effect.
                Debug.LogFormat("Effect {0} OnPlayEnd", EffectObject.name);
                OnPlayEnd();
            }
        }
        // With duration 2 and loop off, playback ends on the first Update whose accumulated time
        // exceeds 2.
        if (!VfxDescription.loop && PlayingTime > VfxDescription.duration)
        {
            OnPlayEnd();
        }
    }

    protected abstract void OnPlayStart();
    protected abstract void OnPlayEnd();

    protected virtual void OnEffectLoaded(GameObject obj)
    {
        if (LoadedCallback != null)
        {
            LoadedCallback(obj);
        }
    }

    protected VisualEffect(string assetBundleName, string assetName, VisualEffectGroup effectGroup, VisualEffect.EffectLoadedCallback effectLoadedCallback)
    {
        AssetBundleName = assetBundleName;
        AssetName = assetName;
        EffectGroup = effectGroup;
        LoadedCallback = effectLoadedCallback;
        IsPlaying = false;
        IsDisposed = false;
        EffectObject = null;
        PlayingTime = 0f;
    }

    /// <summary>
    /// Finalization passes false, so only an explicit Dispose returns the effect object to the
    /// pool.
    /// </summary>
    ~VisualEffect()
    {
        Dispose(false);
    }

    protected virtual void Dispose(bool disposing)
    {
        if (IsDisposed)
        {
            return;
        }

        if (disposing && EffectObject != null)
        {
            GameObjectPool<VisualEffectPool>.GetInstance().Despawn(EffectObject, true);
            EffectObject = null;
        }
        IsDisposed = true;
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    public delegate void EffectLoadedCallback(GameObject effect);
}
