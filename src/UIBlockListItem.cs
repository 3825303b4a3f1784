/*
 * One blacklist row. UpdateContent fills the portrait, level and name from a relation, and
 * OnClickDelete removes that name from the blacklist through RelationsManager.
 */
using System.Collections.Generic;
using Relations;
using UnityEngine;

public class UIBlockListItem : ScrollerViewItem
{
    public UILabel lblLevel;
    public UILabel lblName;
    public UIRelationPopup mPopup;
    public UISprite spPortrait;

    private static List<UIRelationPopupActionType> _actionTypes;
    static UIBlockListItem()
    {
    }

    public void OnClickMemeber()
    {
    }

    public void OnClickDelete()
    {
        // The name label is the key here, so the relation removed is whichever name UpdateContent
        // last wrote.
        RelationsManager.Instance.DelRelation(lblName.text, KEPLAYERRELATION_TYPE.emKPLAYERRELATION_TYPE_BLACKLIST);
    }

    public void UpdateContent(KRelationList.RoleRelation roleRelation)
    {
        spPortrait.spriteName = FactionSetting.Instance.GetFactionSpriteName(roleRelation.info.byFaction);
        lblLevel.text = string.Format("Lv.{0}", roleRelation.info.wLevel);
        lblName.text = roleRelation.info.szRelation;
    }
}
