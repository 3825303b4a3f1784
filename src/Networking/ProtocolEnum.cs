namespace Networking
{
    /// <summary>
    /// Message codes the client sends that have a name (others are still written as numbers at
    /// their senders). Values are wire numbers the server agrees on; they stay clear of the
    /// numbered ones and of enumGameCmdType (22, 23).
    /// </summary>
    public enum ProtocolEnum
    {
        // The local player's move (NPC_RUN_COMMAND).
        s2cCheckTime = 1,
        // The local player's move while casting a skill (NPC_RUN_COMMAND).
        SkillRun = 2,
        NpcRequest = 3,
        NpcSkillCommand = 4,
        PlayerTaskValueSync = 5,
        NpcRevive = 6,
        NpcFlyAnim = 7,
        PlayerDoRecipe = 8,
        PlayerPotentialAssign = 9,
        ItemRide = 10,
        ItemRepair = 11,
        PlayerProfile = 12,
        NpcJump = 13,
        s2cPlayerRequestQuit = 14,
        s2cRequestRoleData = 15,
        RPCCmd = 16,
        // Player extend requests (PLAYER_PROTOCOL_BASE, wProtocol a KE_PLAYER_PROTOCOL).
        PlayerExtend = 17,
        PkApplyFlag = 18,
        ChannelChat = 19,
        PlayerDoCmd = 20,
        UiScriptSubmitGift = 21,
        DirectCompose = 24,
        QuickDirectCompose = 25,
        QuickUpgradePrice = 26,
        ItemSwitch = 27,
        RoomSize = 28,
        UseItem = 29,
        // A private chat line; enumGameCmdType.enumCMD_PLAYERADVERTI sends the same body as an ad.
        PrivateChat = 30,
        StackItems = 31,
        ItemSwitchs = 35,
        // Mail requests (MAIL_CS_HEADER, nCmd a MailManager.MailC2S); answered by s2c_mail.
        Mail = 91,
    }
}
