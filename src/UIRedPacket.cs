using UnityEngine;

/// <summary>
/// The red packet window that the chat opens (its operation panel's red packet button, a red packet
/// link): its buttons choose a plain or a password packet and hand the sending on to the main
/// screen's UIRedPacketTips (Key_OpenRedPacketSendUI).
/// </summary>
public class UIRedPacket : UIBase
{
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
        }
    }
}
