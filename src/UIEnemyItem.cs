/*
 * One enemy row: it shows the portrait, level and name, and offers trace and delete actions on the
 * stored relation.
 */
using UnityEngine;

public class UIEnemyItem : ScrollerViewItem
{

    public UILabel lblLevel;
    public UILabel lblName;
    public UISprite spPortrait;
    public UIButton TraceBtn;

    Relations.KRelationList.RoleRelation _roleRelation;

    public void OnClickTrace()
    {
        // Asks the server script to trace the enemy by name, then closes the whole UIRelations
        // screen.
        Networking.RemoteProcedureCall.CallServerScript("TrackEnemyPlayer", _roleRelation.info.szRelation);
        UIManager.Instance.CloseUI("UIRelations", true);
    }

    public void OnClickDelete()
    {
        // Only sends the delete request. UIEnemies rebuilds the list when a DelRelation message
        // for the enemy type arrives.
        Relations.RelationsManager.Instance.DelRelation(_roleRelation.info.szRelation, Relations.KEPLAYERRELATION_TYPE.emKPLAYERRELATION_TYPE_ENEMEY);
    }
    public void UpdateContent(Relations.KRelationList.RoleRelation roleRelation)
    {
        _roleRelation = roleRelation;
        UIHelper.SetJobHeadSprite(spPortrait,roleRelation.info.byFaction);
        lblLevel.text = string.Format("Lv.{0}",roleRelation.info.wLevel);
        lblName.text = roleRelation.info.szRelation;
        // Tracing is only offered when nOnline is above zero.
        TraceBtn.isEnabled = roleRelation.info.nOnline > 0;
    }
}
