using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The red packet window that the chat opens (its operation panel's red packet button, a red packet
/// link): its buttons choose a plain or a password packet and hand the sending on to the main
/// screen's UIRedPacketTips (Key_OpenRedPacketSendUI). It lists the packets of the world or of the
/// player's family (its tabs tab_0 and tab_1) as the server lists them (Key_RefreshPacketList); a
/// packet the player has not opened is opened from its row, another one shows its record.
/// </summary>
public class UIRedPacket : UIBase
{
    public UIGrid mPacketGrid;
    public UIRedPacketSystemItem mPacketTemp;
    public UIRedPacketInfo mInfo;

    RedPacketMgr.eCustomRedPacketType mCurType = RedPacketMgr.eCustomRedPacketType.World;
    readonly List<RedPacketMgr.RedPacketData> mShown = new List<RedPacketMgr.RedPacketData>();

    public override void OpenWindow(UIFont font, UIInfo info)
    {
        base.OpenWindow(font, info);
        Messenger.AddListener("Key_RefreshPacketList", ShowList);
        Singleton<RedPacketMgr>.Instance.C2SApplyRedPacketList();
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        Messenger.RemoveListener("Key_RefreshPacketList", ShowList);
    }

    public override void OnClickEvent(GameObject obj)
    {
        switch (obj.name)
        {
            case "normalBtn":
                Close();
                Messenger<RedPacketMgr.eRedPacketType>.Broadcast("Key_OpenRedPacketSendUI", RedPacketMgr.eRedPacketType.Normal);
                break;
            case "passwordBtn":
                Close();
                Messenger<RedPacketMgr.eRedPacketType>.Broadcast("Key_OpenRedPacketSendUI", RedPacketMgr.eRedPacketType.Password);
                break;
            case "closeBtn":
                Close();
                break;
            case "tab_0":
            case "tab_1":
                mCurType = (RedPacketMgr.eCustomRedPacketType)(obj.name[4] - '0');
                mInfo.Close();
                ShowList();
                break;
            case "infoClose":
                mInfo.Close();
                break;
        }
    }

    void ShowList()
    {
        mShown.Clear();
        mShown.AddRange(Singleton<RedPacketMgr>.Instance.GetRedPacketList().FindAll(p => p.redPacketCustomType == mCurType));
        UIHelper.InitItem<UIRedPacketSystemItem>(mPacketGrid.transform, mPacketTemp, mShown.Count, OnItemCallBack);
        mPacketGrid.Reposition();
    }

    void OnItemCallBack(UIRedPacketSystemItem item, int index)
    {
        RedPacketMgr.RedPacketData data = mShown[index];
        item.name = "packet_" + index;
        item.SetItem(data);
        UIEventListener.Get(item.gameObject).onClick = go => OnPacketClick(data);
    }

    /// <summary>A packet not opened yet is opened (UIRedPacketEffect shows the share) and the list asked again; another one shows its record.</summary>
    void OnPacketClick(RedPacketMgr.RedPacketData data)
    {
        if (data.redPacketState == RedPacketMgr.eRedPacketState.UnGet)
        {
            Singleton<RedPacketMgr>.Instance.C2SOpenRedPacket(data.key);
            UIManager.Instance.OpenUI("UIRedPacketEffect");
            Singleton<RedPacketMgr>.Instance.C2SApplyRedPacketList();
        }
        else
        {
            mInfo.Display(data);
        }
    }
}
