/*
 * Attaches a loaded unlock particle effect under its own GameObject and keeps every loaded
 * instance in a static list, so opAllEffect can hide or show them all together. Start requests the
 * effect. The static LoadEffect callback parents it, records it and fires the one-shot callback
 * with true. A click removes this component, after which OnDestroy destroys the instance, drops it
 * from the list and releases the resource. Play replays the effect.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIShowUplevelEfxOnClick : MonoBehaviour
{
    public static string abName = "effects/ui/ji_neng_ji_suo";
    public static string resName = "UI_jie_suo-2";

    /// <summary>
    /// Shared by all instances; opAllEffect skips entries that are null or destroyed.
    /// </summary>
    public static List<GameObject> slevellist = new List<GameObject>();
    void Awake()
    {
    }
    
    void Start()
    {
        //default parent object  the script add object
        ShowParent = gameObject.transform;
        // The component passes itself as the callback argument so that the static LoadEffect can
        // find its owner.
        ResourceManager<UnityEngine.Object, ManyMgrs.SimpleGeneralResMgr>.GetInstance().LoadEffect(UIManager.Instance.mUIMain, abName, resName, LoadEffect, this);
    }

    void OnDestroy()
    {

        if (objInstansce != null)
        {
            DestroyObject(objInstansce);
            slevellist.Remove(objInstansce);
        }
        // The release is skipped when the resource manager instance is missing or destroyed.
        if (ResourceManager<UnityEngine.Object, ManyMgrs.SimpleGeneralResMgr>.GetInstance())
        {
            ResourceManager<UnityEngine.Object, ManyMgrs.SimpleGeneralResMgr>.GetInstance().ReleaseEffect(UIManager.Instance.mUIMain, abName, resName);
        }
    }
    
    /// <summary>
    /// A loaded object that has no live owner, or is not a GameObject, is released at once; a null
    /// load does nothing.
    /// </summary>
    static void LoadEffect(UnityEngine.Object obj, string abName, string resName, object arg)
    {
        if (obj == null)
        {

        }
        else
        {
            UIShowUplevelEfxOnClick owner = arg as UIShowUplevelEfxOnClick;
            if (owner != null)
            {
                GameObject effect = (obj as GameObject);
                if (effect != null)
                {

                    effect.transform.parent = owner.ShowParent;
                    effect.transform.localPosition = Vector3.zero;
                    effect.transform.localScale = Vector3.one;
                    owner.objInstansce = effect;
                    //effect
                    UIBase.resetUIParticleSize(effect.transform, 1f);
                    slevellist.Add(owner.objInstansce);
                    // The callback runs at most once and is then cleared, so a waiting caller
                    // resumes only after the effect exists.
                    if (owner.callback != null)
                    {
                        owner.callback(true);
                        owner.callback = null;
                    }
                }
                else
                {
                    ResourceManager<UnityEngine.Object, ManyMgrs.SimpleGeneralResMgr>.GetInstance().ReleaseEffect(UIManager.Instance.mUIMain, abName, resName);
                }
            }
            else
            {
                ResourceManager<UnityEngine.Object, ManyMgrs.SimpleGeneralResMgr>.GetInstance().ReleaseEffect(UIManager.Instance.mUIMain, abName, resName);
            }
        }
    }
    
    public UnityEngine.GameObject objInstansce;

    public delegate void UplevelEfxCallback(bool flag);

    public UplevelEfxCallback callback;

    public Transform ShowParent;


    /// <summary>
    /// 显示所有的用于升级的效果
    /// </summary>
    /// <param name="show"></param>
    public static void opAllEffect(bool show)
    {
        for (int i = 0; i < slevellist.Count; i++)
        {
            if (slevellist[i] != null)
            {
                slevellist[i].SetActive(show);
            }
        }
    }

    void OnClick()
    {        
        // Destroys only this component, not its GameObject; OnDestroy then removes the effect.
        DestroyObject(this);
    }

    void OnEnable()
    {

    }

    public void Play()
    {
        // Turning the instance off and back on replays it.
        if (objInstansce != null)
        {
            objInstansce.SetActive(false);
            objInstansce.SetActive(true);
        }
    }
}
