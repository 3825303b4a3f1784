/*
 * Cut-scene action that plays a sound effect once its clip has loaded. PreloadResourceImpl creates
 * the sound instance from the bundle name, clip name and SfxDesc settings, and IsReadyImpl reports
 * ready once the clip is present. OnBegin plays the sound on the bound object or at the zero
 * position and ends at once. Release disposes the instance.
 */
using System;
using UnityEngine;

/// <summary>
/// 播放音效
/// </summary>
public class ActionPlaySound : ActionMonoGeneric<ActionPlaySoundNode, ActionPlaySound>
{
    public override string GetDescString()
    {
        return string.Format("播放音效{0}", node.clipName);
    }
}

[Serializable]
public class ActionPlaySoundNode : ActionNodeGeneric<ActionPlaySoundNode, ActionPlaySound>
{
    public string abName;
    public string clipName;
    public SfxDesc desc;
    public GameObject bind;

    /// <summary>
    /// This field is assigned only in PreloadResourceImpl, so preloading has to run before
    /// IsReadyImpl or OnBegin use it.
    /// </summary>
    private SfxInstance instance = null;
    public ActionPlaySoundNode() : base("PlaySound")
    {
    }

    protected override void OnBegin()
    {
        if (bind != null)
        {
            instance.PlayOn(bind, true);
        }
        else
        {
            instance.PlayAt(Vector2.zero, Quaternion.identity, true);
        }
        EndAction();
        base.OnBegin();
    }

    #region IActionImpl


    /// <summary>
    /// The ten reads follow Save's order exactly. Adding an SfxDesc field means adding it at the
    /// same place in both methods.
    /// </summary>
    public override void Load(ActionLoader loader)
    {
        abName = loader.LoadString();
        clipName = loader.LoadString();
        desc.bindActive = loader.LoadBool();
        desc.bindRotation = loader.LoadBool();
        desc.cooldown = loader.LoadFloat();
        desc.loop = loader.LoadBool();
        desc.maxPlayCnt = loader.LoadInt();
        desc.playEventIfNotLoad = loader.LoadBool();
        desc.spatialBlend = loader.LoadFloat();
        desc.volume = loader.LoadFloat();
    }

    public override void Save(ActionLoader loader)
    {
        loader.SaveString(abName);
        loader.SaveString(clipName);
        loader.SaveBool(desc.bindActive);
        loader.SaveBool(desc.bindRotation);
        loader.SaveFloat(desc.cooldown);
        loader.SaveBool(desc.loop);
        loader.SaveInt(desc.maxPlayCnt);
        loader.SaveBool(desc.playEventIfNotLoad);
        loader.SaveFloat(desc.spatialBlend);
        loader.SaveFloat(desc.volume);
    }
    protected override void PreloadResourceImpl()
    {
        // The load is queued at the front of the asset queue.
        instance = SoundEffectMgr.GetInstance().CreateSfxInst(abName, clipName, desc, eAssetLoadQueue.Front);

        base.PreloadResourceImpl();
    }

    protected override void ReleaseResourceImpl()
    {
        if (instance != null)
        {
            instance.Dispose();
        }
        base.ReleaseResourceImpl();
    }

    /// <summary>
    /// The action is not ready to begin until the clip has been loaded into the instance.
    /// </summary>
    protected override bool IsReadyImpl()
    {
        if (instance.GetClip() != null)
        {
            return true;
        }
        return false;
    }
    #endregion
}
