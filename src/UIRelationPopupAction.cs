/*
 * Maps relation pop-up action types to a localized label and a callback that takes the chosen
 * relation. GetAction picks the label key from actionDesc by a fixed index and wraps the matching
 * handler in a closure. The handlers show gifts, confirm friend deletion or request blacklisting
 * through the relations and UI managers. The rest only push a screen tip.
 */
using System;
using System.Collections.Generic;
using Relations;

public static class UIRelationPopupAction
{
    /// <summary>
    /// String keys for StringsMgr. Their order must match the indices used in GetAction, e.g. index
    /// 5 is paired with AddToBlackList.
    /// </summary>
    private static readonly string[] actionDesc = new string[]
    {
        "UIRELATION_POPUP_SENDGIFT",
        "UIRELATION_POPUP_VIEWDETAIL",
        "UIRELATION_POPUP_CLANINVITE",
        "UIRELATION_POPUP_TEAMINVITE",
        "UIRELATION_POPUP_DELETEFRIEND",
        "UIRELATION_POPUP_ADDTOBLACKLIST",
        "UIRELATION_POPUP_PRIVATECHAT",
        "UIRELATION_POPUP_ADDTOFRIEND"
    }; 

    /// <summary>
    /// Builds a new pair on every call. The label is looked up through StringsMgr at that moment,
    /// and the callback forwards the relation to the handler below.
    /// </summary>
    public static KeyValuePair<string, System.Action<KRelationList.RoleRelation>> GetAction(UIRelationPopupActionType actionType)
    {
        switch (actionType)
        {
            case UIRelationPopupActionType.SendGift:
                return new KeyValuePair<string, System.Action<KRelationList.RoleRelation>>(StringsMgr.GetString(actionDesc[0]), pszRelation => { SendGift(pszRelation); });
            case UIRelationPopupActionType.ViewDetail:
                return new KeyValuePair<string, System.Action<KRelationList.RoleRelation>>(StringsMgr.GetString(actionDesc[1]), pszRelation => { ViewDetail(pszRelation); });
            case UIRelationPopupActionType.ClanInvite:
                return new KeyValuePair<string, System.Action<KRelationList.RoleRelation>>(StringsMgr.GetString(actionDesc[2]), pszRelation => { ClanInvite(pszRelation); });
            case UIRelationPopupActionType.TeamInvite:
                return new KeyValuePair<string, System.Action<KRelationList.RoleRelation>>(StringsMgr.GetString(actionDesc[3]), pszRelation => { TeamInvite(pszRelation); });
            case UIRelationPopupActionType.DeleteFriend:
                return new KeyValuePair<string, System.Action<KRelationList.RoleRelation>>(StringsMgr.GetString(actionDesc[4]), pszRelation => { DeleteFriend(pszRelation); });
            case UIRelationPopupActionType.AddToBlackList:
                return new KeyValuePair<string, System.Action<KRelationList.RoleRelation>>(StringsMgr.GetString(actionDesc[5]), pszRelation => { AddToBlackList(pszRelation); });
            case UIRelationPopupActionType.PrivateChat:
                return new KeyValuePair<string, System.Action<KRelationList.RoleRelation>>(StringsMgr.GetString(actionDesc[6]), pszRelation => { PrivateChat(pszRelation); });
            case UIRelationPopupActionType.AddToFriend:
                return new KeyValuePair<string, System.Action<KRelationList.RoleRelation>>(StringsMgr.GetString(actionDesc[7]), pszRelation => { AddToFriend(pszRelation); });
            default:
                // An enum value without a case throws instead of returning an empty action.
                throw new ArgumentOutOfRangeException("actionType", actionType, null);
        }
    }

    private static void SendGift(KRelationList.RoleRelation roleRelation)
    {
        // Only an nOnline of exactly 1 counts as online; any other value shows a tip and stops.
        if(roleRelation.info.nOnline != 1)
        {
            UIManager.Instance.PushScreenTip("请在好友在线时再赠送礼物");
            return;
        }
        // If no UIPresent instance exists, nothing opens.
        if (UIPresent.Instance != null)
            UIPresent.Instance.gameObject.SetActive(true);
    }
    /// <summary>
    /// ViewDetail, ClanInvite and TeamInvite only push a screen tip.
    /// </summary>
    private static void ViewDetail(KRelationList.RoleRelation roleRelation)
    {
        UIManager.Instance.PushScreenTip("功能暂未开放");
    }
    private static void ClanInvite(KRelationList.RoleRelation roleRelation)
    {
        UIManager.Instance.PushScreenTip("功能暂未开放");
    }
    private static void TeamInvite(KRelationList.RoleRelation roleRelation)
    {
        UIManager.Instance.PushScreenTip("功能暂未开放");
    }

    private static void DeleteFriend(KRelationList.RoleRelation roleRelation)
    {
        // The message box gets roleRelation as its last argument and passes it back to the
        // callback as s. The callback deletes the bound-friend relation by name.
        UIRelationMsgBox.Show(StringsMgr.GetString(actionDesc[4]), StringsMgr.GetString("UIRELATION_MSGBOX_DELETEFRIEND"),
            s =>
            {
                RelationsManager.Instance.DelRelation(s.info.szRelation, KEPLAYERRELATION_TYPE.emKPLAYERRELATION_TYPE_BINDFRIEND);
            }, roleRelation);
    }

    private static void AddToBlackList(KRelationList.RoleRelation roleRelation)
    {
        // Only the name is sent; the blacklist entry is added through RelationsManager's request.
        RelationsManager.Instance.RequestAddBlockList(roleRelation.info.szRelation);
    }

    private static void PrivateChat(KRelationList.RoleRelation roleRelation)
    {
        // PrivateChat and AddToFriend also only push a screen tip.
        UIManager.Instance.PushScreenTip("功能暂未开放");
    }
    private static void AddToFriend(KRelationList.RoleRelation roleRelation)
    {
        UIManager.Instance.PushScreenTip("功能暂未开放");
    }

}
