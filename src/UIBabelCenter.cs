/*
 * Fills the middle strip of layer slots for the group of up to ten layers that holds the next
 * layer to challenge. OnInit takes that group from UIBabelManager and, per slot, shows a lock icon
 * or the layer number, a boss or ordinary sprite, and a white or black tint; for the next layer it
 * loads a highlight effect asynchronously. The load callback places the instance under the
 * container stored by OnInit, so the parent field ties the two methods together.
 */
using System.Collections.Generic;
using UnityEngine;
using ManyMgrs;

public class UIBabelCenter : MonoBehaviour
{
    /// <summary>
    /// One entry per visible slot; it needs at least as many entries as the group list, up to ten,
    /// or the indexing below throws.
    /// </summary>
    public List<ChallengeLayer> challengeLayers;
    /// <summary>
    /// Set in OnInit to the current slot's container and read by EffLoadCallback when the load
    /// completes.
    /// </summary>
    private Transform parent;

    /// <summary>
    /// Joined with the effect name and lower-cased to form the same path for both Load and Release.
    /// </summary>
    private string ttt = "UI_tong_tian_ta/";
    private string tttXuanZhong = "UI_xuan_zhong";

    GameObject eff;

    public void OnInit()
    {
        List<UIBabelData> list = UIBabelManager.Instance.GetBabelDataListByCurrLayer();
        // Null when the group start lies at or past the loaded layer count, for example when no
        // table is loaded.
        if (list == null) return;

        for (int i = 0; i < list.Count; i++)
        {
            UIBabelData uiBabelData = list[i];

            challengeLayers[i].number.text = uiBabelData.guanKaId.ToString();
            // A layer is locked when its task state is none and it is not currLayerUI.
            bool isLock = UIBabelManager.Instance.IsLock(uiBabelData.guanKaId);
            challengeLayers[i].locke.gameObject.SetActive(isLock);
            challengeLayers[i].number.gameObject.SetActive(!isLock);

            bool boolean = UIBabelManager.Instance.IsBossType(uiBabelData.guanKaType);

            challengeLayers[i].boss.gameObject.SetActive(boolean);
            challengeLayers[i].ordinary.gameObject.SetActive(!boolean);

            bool isCurr = UIBabelManager.Instance.IsCurrLayer(uiBabelData.guanKaId);

            // White for the current layer, a locked layer, or an unlocked boss layer above the
            // current one; every other slot is tinted black.
            ShowUIColor(challengeLayers[i], isCurr || isLock || (!isLock && boolean && UIBabelManager.Instance.IsGreaterCurrLayer(uiBabelData.guanKaId)) );

            if (isCurr)
            {
                // Only one slot can match currLayerUI, so parent holds a single container per
                // OnInit call.
                parent = challengeLayers[i].boss.transform.parent;

                ResourceManager<GameObject, ManyMgrs.PrefabManager>.GetInstance().Load(Global.getUIEffectPath(ttt + tttXuanZhong).ToLower(),
                                                  tttXuanZhong,
                                                  new ResourceLoadCallback(EffLoadCallback),
                                                  parent);
            } 
        }
    }

    void EffLoadCallback(UnityEngine.Object rObj, string rAssetBundleName, string rAssetName, object rArg)
    {
        if (rObj != null)
        {
            eff = Instantiate(rObj as GameObject);
            //中间的特效
            eff.transform.SetParent(parent);
            // The instance starts at zero scale at a fixed local offset of (-2.5, 3) inside the
            // slot container.
            eff.transform.localScale = Vector3.zero;
            eff.transform.localPosition = new Vector3(-2.5f, 3f, 0f);

            //截放资源
            ResourceManager<GameObject, ManyMgrs.PrefabManager>.GetInstance().Release(Global.getUIEffectPath(ttt + tttXuanZhong).ToLower(),
                                                            tttXuanZhong,
                                                            rObj as GameObject);

        }
    }

    private void ShowUIColor(ChallengeLayer obj, bool isWhite)
    {
        // Both sprites get the same color because only one of boss and ordinary is active per
        // slot.
        Color color = isWhite ? Color.white : Color.black;

        obj.boss.color = color;
        obj.ordinary.color = color;
    }

    /// <summary>
    /// Serializable so slot references can be assigned in the inspector list.
    /// </summary>
    [System.SerializableAttribute]
    public class ChallengeLayer
    {
        public UISprite ordinary;
        public UISprite boss;
        public UISprite locke;
        public UILabel number;
    }


    public void OnDestroy()
    {
    }
}
