/*
 * A shared layout for teammate-style rows: name and level, title and job text, map name, head
 * sprite and a grid of relation icons. Subclasses override CalculateRelation to fill
 * mRelationList, and SetRelation then rebuilds the icon grid from that list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UITeammateItemBase : MonoBehaviour
{
    public UISprite mHeadSpr;

    public UILabel mTitleInfoLabel;

    public UILabel mSecondLabel;

    public UILabel mMapPosLabel;

    public UILabel mBattleTitleLabel;

    public UIGrid mRelationGrid;

    public UISprite mRelationSprTmp;

    /// <summary>
    /// Relations to show, in icon order. CalculateRelation clears and refills it.
    /// </summary>
    protected List<eTeammateRelation> mRelationList = new List<eTeammateRelation>();

    protected virtual void CalculateRelation()
    {
    }

    /// <summary>
    /// The hook runs first so that the icon count matches the freshly built list.
    /// </summary>
    protected void SetRelation()
    {
        this.CalculateRelation();
        UIHelper.InitItem<UISprite>(this.mRelationGrid.transform, this.mRelationSprTmp, this.mRelationList.Count, new Callback<UISprite, int>(this.RelationCallBack));
        this.mRelationGrid.Reposition();
    }

    protected void SetTitle(string playerName, int lvl)
    {
        this.mTitleInfoLabel.text = string.Format("[2D2D2D]{0}\n{1}{2}[-]", playerName, "等級:", lvl);
    }

    protected void SetMapPos(int mapId)
    {
        // A map with no settings leaves the label empty.
        MapSettingInfo mapSettingInfo = MapManager.Instance.GetMapSettingInfo(mapId);
        if (mapSettingInfo != null)
        {
            this.mMapPosLabel.text = string.Format("[2D2D2D]{0}[-]", mapSettingInfo.name);
        }
        else
        {
            this.mMapPosLabel.text = "";
        }
    }

    /// <summary>
    /// With a non-empty ability title, the badge is shown at 80 by 41 before the title is drawn.
    /// Without one, the badge is hidden and the text uses the no-title wording. The head sprite is
    /// set from the faction in both cases.
    /// </summary>
    protected void SetABTitleAndJob(int abLvl, int faction)
    {
        AbilityTitle abilityTitle = AbilityTitleMgr.Get(abLvl);
        if (abilityTitle != null && !string.IsNullOrEmpty(abilityTitle.title))
        {
            this.mBattleTitleLabel.transform.parent.gameObject.SetActive(true);
            this.mBattleTitleLabel.transform.parent.GetComponent<UISprite>().width = 80;
            this.mBattleTitleLabel.transform.parent.GetComponent<UISprite>().height = 41;
            UIHelper.SetTitle(abilityTitle, this.mBattleTitleLabel.transform.parent.GetComponent<UISprite>());
            this.mSecondLabel.text = string.Format("[2D2D2D]{0}\n{1}{2}[-]", "頭銜:", "職業:", UIHelper.GetJobDes(faction));
        }
        else
        {
            this.mBattleTitleLabel.transform.parent.gameObject.SetActive(false);
            this.mSecondLabel.text = string.Format("[2D2D2D]{0}\n{1}{2}[-]", "頭銜:   無", "職業:", UIHelper.GetJobDes(faction));
        }
        UIHelper.SetJobHeadSprite(this.mHeadSpr, faction);
    }

    /// <summary>
    /// Names the icon after the relation, so friend gives icon_relation_friend. An index outside
    /// the list leaves the sprite unchanged.
    /// </summary>
    protected void RelationCallBack(UISprite spr, int index)
    {
        if (index >= 0 && index < this.mRelationList.Count)
        {
            spr.spriteName = string.Format("icon_relation_{0}", this.mRelationList[index].ToString());
        }
    }
}
