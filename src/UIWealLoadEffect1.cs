using UnityEngine;
using ManyMgrs;

/// <summary>
/// Shows one effect (a prefab of an asset bundle) on a window's widget: loaded for the window
/// UIWeal (its effects go when it closes), put under this object at a place and scale, on a
/// layer, drawn at a sorting order. ResetEffect takes it off again.
/// </summary>
public class UIWealLoadEffect1 : MonoBehaviour
{
    public delegate void EffectCallBack();

    /// <summary>Called each time an effect has been loaded and shown.</summary>
    public static EffectCallBack m_effectCallBack;

    /// <summary>The window the effects belong to (the nearest window above when not set).</summary>
    public UIBase UIWeal;

    /// <summary>The effect shown now.</summary>
    public GameObject Mobj;

    string mAbName;
    string mResName;
    float mScale;
    Vector3 mPos;
    bool mAbovePanel;
    int mOrder;
    int mLayer;

    UIBase Owner
    {
        get
        {
            if (UIWeal == null)
            {
                UIWeal = NGUITools.FindInParents<UIBase>(gameObject);
            }
            return UIWeal;
        }
    }

    /// <summary>
    /// Shows the effect resName of the bundle abName at pos, scaled by scale, on layer. With
    /// abovePanel its sorting order is order above its panel's, otherwise order itself.
    /// </summary>
    public void InitEffect(string abName, string resName, float scale, Vector3 pos, bool abovePanel, int order, int layer)
    {
        ResetEffect();
        if (string.IsNullOrEmpty(abName) || string.IsNullOrEmpty(resName) || Owner == null)
        {
            return;
        }
        mAbName = abName;
        mResName = resName;
        mScale = scale;
        mPos = pos;
        mAbovePanel = abovePanel;
        mOrder = order;
        mLayer = layer;
        SimpleGeneralResMgr.GetInstance().LoadEffect(Owner, abName, resName, OnEffectLoaded, this);
    }

    static void OnEffectLoaded(Object obj, string abName, string resName, object arg)
    {
        UIWealLoadEffect1 self = arg as UIWealLoadEffect1;
        GameObject go = obj as GameObject;
        if (go == null || self == null)
        {
            return;
        }
        // An effect asked for before the last ResetEffect or InitEffect is not shown any more.
        if (self.mAbName != abName || self.mResName != resName || self.Mobj != null)
        {
            SimpleGeneralResMgr.GetInstance().ReleaseEffect(self.Owner, abName, resName);
            return;
        }
        Transform t = go.transform;
        t.parent = self.transform;
        t.localPosition = self.mPos;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one * self.mScale;
        NGUITools.SetLayer(go, self.mLayer);
        int order = self.mOrder;
        if (self.mAbovePanel)
        {
            UIPanel panel = NGUITools.FindInParents<UIPanel>(self.gameObject);
            if (panel != null)
            {
                order += panel.sortingOrder;
            }
        }
        foreach (Renderer render in go.GetComponentsInChildren<Renderer>(true))
        {
            render.sortingOrder = order;
        }
        go.SetActive(true);
        self.Mobj = go;
        if (m_effectCallBack != null)
        {
            m_effectCallBack();
        }
    }

    /// <summary>Takes the effect off (and lets an effect still loading be dropped when it comes).</summary>
    public void ResetEffect()
    {
        if (Mobj != null && UIWeal != null)
        {
            SimpleGeneralResMgr.GetInstance().ReleaseEffect(UIWeal, mAbName, mResName);
        }
        Mobj = null;
        mAbName = null;
        mResName = null;
    }

    /// <summary>Takes off every effect loaded for the window.</summary>
    public void ReleaseAllEffect()
    {
        if (UIWeal != null)
        {
            SimpleGeneralResMgr.GetInstance().ReleaseAllEffect(UIWeal);
        }
        Mobj = null;
        mAbName = null;
        mResName = null;
    }
}
