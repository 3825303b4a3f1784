/*
 * Cut-scene action that loads an effect prefab, shows it at a target transform for a set time, and
 * releases it afterwards. Preload asks the resource manager for the prefab, passing this node as
 * the callback argument, and ResCallback stores the loaded object hidden. IsReadyImpl waits until
 * the prefab either arrives or fails to load. OnBegin places and shows it, OnUpdate counts down
 * waitDuration, and release hands the object back to the manager.
 */
using System;
using ManyMgrs;
using UnityEngine;

/// <summary>
/// 播放特效
/// </summary>
public class ActionPlayVfx : ActionMonoGeneric<ActionNodePlayVfx, ActionPlayVfx>
{
    public override string GetDescString()
    {
        string target = string.Format("播放特效{0}在{1}", node.vfxName, GetGameObjName(node.pos));

        if (node.pos != null)
        {
            AttachCube(node.pos);
        }

        return target;
    }
}

[Serializable]
public class ActionNodePlayVfx : ActionNodeGeneric<ActionNodePlayVfx, ActionPlayVfx>
{
    public string assetbundleName;
    public string vfxName;
    public float waitDuration;
    public GameObject pos;

    GameObject vfx = null;
    /// <summary>
    /// Set by ResCallback. It lets IsReadyImpl report ready even when the prefab never loads.
    /// </summary>
    bool loadFail = false;
    float elapsedTime = 0;

    public ActionNodePlayVfx() : base("PlayVfx")
    {
        loadFail = false;
        vfx = null;
    }


    #region IActionImpl

    public override void Load(ActionLoader loader)
    {
        assetbundleName = loader.LoadString();
        vfxName = loader.LoadString();
        waitDuration = loader.LoadFloat();
        pos = loader.LoadTransform();
    }

    public override void Save(ActionLoader loader)
    {
        loader.SaveString(assetbundleName);
        loader.SaveString(vfxName); 
        loader.SaveFloat(waitDuration);
        loader.SaveTransform(pos);
    }


    #endregion

    protected override void PreloadResourceImpl()
    {
        ResourceManager<GameObject, ManyMgrs.PrefabManager>.GetInstance().Load(assetbundleName, vfxName, ResCallback, this);
        base.PreloadResourceImpl();
    }

    protected override bool IsReadyImpl()
    {
        return vfx != null || loadFail;
    }

    protected override void ReleaseResourceImpl()
    {
        if (vfx != null)
        {
            ResourceManager<GameObject, ManyMgrs.PrefabManager>.GetInstance().Release(assetbundleName, vfxName, vfx);
        }
        base.ReleaseResourceImpl();
    }
    protected override void OnBegin()
    {
        elapsedTime = 0;
        // When loading failed, nothing is shown but the action still waits for waitDuration. A
        // loaded effect needs pos to be set.
        if (vfx != null)
        {
            vfx.transform.position = pos.transform.position;
            vfx.transform.rotation = pos.transform.rotation;
            vfx.SetActive(true);
        }
        base.OnBegin();
    }
    protected override void OnUpdate()
    {
        this.elapsedTime += Time.deltaTime;
        // Uses scaled time: a waitDuration of 2 at a time scale of 1 ends after about 2 seconds.
        if (elapsedTime >= waitDuration)
        {
            EndAction();
        }
        base.OnUpdate();
    }

    static void ResCallback(UnityEngine.Object rObj, string abName, string resName, object arg)
    {
        GameObject vfx = rObj as GameObject;
        // The node arrives through the argument passed to Load in PreloadResourceImpl. If it is
        // not a node, the loaded object is handed straight back.
        ActionNodePlayVfx node = (arg as ActionNodePlayVfx);
        if (node == null)
        {
            ResourceManager<GameObject, ManyMgrs.PrefabManager>.GetInstance().Release(abName, resName, vfx);
            return;
        }
            
        // The node is marked failed first, so the early return below leaves it ready but without
        // an effect.
        node.loadFail = true;
        if (vfx == null)
        {
            ResourceManager<GameObject, ManyMgrs.PrefabManager>.GetInstance().Release(abName, resName, vfx);
            return;
        }

        // The effect is moved to the cut-scene layer and kept inactive until OnBegin places it.
        GameObjectTools.SetLayerRecursively(vfx, Layers.CutScene);
        node.loadFail = false;
        node.vfx = vfx;
        node.vfx.SetActive(false);
    }
}
