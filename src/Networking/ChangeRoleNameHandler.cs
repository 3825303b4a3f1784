namespace Networking
{
    /// <summary>
    /// The answer to a rename (UIRename's script call ChangeNameInput), s2c_changerolename_result:
    /// a name already taken shows the tip that role creation shows; a rename done names the role
    /// anew and redraws the role's info.
    /// </summary>
    internal static class ChangeRoleNameHandler
    {
        public static void OnChangeRoleName(byte[] packet, int startIndex)
        {
            KChangeRoleNameResult proto = Protocol.Parse<KChangeRoleNameResult>(packet, startIndex);
            try
            {
                if ((CreateRoleFailReason)proto.byResult == CreateRoleFailReason.FAIL_REASON_NAME_EXIST)
                {
                    UIManager.Instance.PushScreenTip(StringsMgr.GetString("G_STR_PLAYERNAME_EXIST"));
                }
                else if (proto.byResult == 0)
                {
                    Player.me.GetNpc().name = proto.szName;
                    Messenger.Broadcast("ChangeUIPlayerInfo");
                }
            }
            finally
            {
                Protocol.EndParse(proto);
            }
        }
    }
}
