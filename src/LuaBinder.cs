/// <summary>
/// Registers generated wrapper classes with a Lua state on demand, one type name per call. A short
/// type name gets the suffix "Wrap" and is sent through a string switch to that wrapper's Register
/// method, which receives the state pointer. A static list remembers every name already requested,
/// so each name is handled at most once for the life of the process, whichever state it was first
/// bound to.
/// </summary>
public static class LuaBinder
{
    /// <summary>
    /// Shared by all calls and all Lua states, it holds names as the caller passed them, without
    /// the suffix, e.g. "VipManager". Because it is public, removing a name from it lets Bind
    /// handle that name again.
    /// </summary>
    public static System.Collections.Generic.List<string> wrapList = new System.Collections.Generic.List<string>();
    /// <summary>
    /// The default null makes a call that passes only the state return at once, and Contains is a
    /// linear scan, so each call costs time in proportion to the names recorded so far.
    /// </summary>
    public static void Bind(System.IntPtr L, string type = null)
    {
        if (type == null || wrapList.Contains(type))
            return;
        // The name is recorded before registering, so a Register that throws leaves it marked and
        // later calls skip it. A name that matches no case, such as "Vipmanager", is recorded too
        // and is never retried.
        wrapList.Add(type);
        // Callers pass the bare name: Bind(L, "VipManager") becomes "VipManagerWrap" and runs
        // VipManagerWrap.Register(L), while Bind(L, "VipManagerWrap") becomes "VipManagerWrapWrap"
        // and matches nothing.
        type += "Wrap";

        // Matching is exact and case sensitive, so the order of the labels has no effect, and an
        // unlisted name falls out of the switch with no error or log.
        switch (type)
        {
            // Each case calls only that wrapper's Register with the same L and then leaves the
            // switch, so one call registers at most one wrapper.
            case "AchieveManagerWrap":
                AchieveManagerWrap.Register(L);
                break;
            case "ActivityInfoWrap":
                ActivityInfoWrap.Register(L);
                break;
            case "ActivityMgrWrap":
                ActivityMgrWrap.Register(L);
                break;
            case "BraveEVEProxyWrap":
                BraveEVEProxyWrap.Register(L);
                break;
            case "BtnPasteWrap":
                BtnPasteWrap.Register(L);
                break;
            case "CampProxyWrap":
                CampProxyWrap.Register(L);
                break;
            case "ChangeInfoWrap":
                ChangeInfoWrap.Register(L);
                break;
            case "ClientProxyWrap":
                ClientProxyWrap.Register(L);
                break;
            case "CommonMaterialDataWrap":
                CommonMaterialDataWrap.Register(L);
                break;
            case "CountryGuardingProxyWrap":
                CountryGuardingProxyWrap.Register(L);
                break;
            case "DngProxyWrap":
                DngProxyWrap.Register(L);
                break;
            case "DynamicAtlasMgrWrap":
                DynamicAtlasMgrWrap.Register(L);
                break;
            // Names that start with a lowercase letter must be passed the same way: "eLoginState",
            // not "ELoginState".
            case "eLoginStateWrap":
                eLoginStateWrap.Register(L);
                break;
            case "eRewardTypeWrap":
                eRewardTypeWrap.Register(L);
                break;
            case "FamilyBoiteWrap":
                FamilyBoiteWrap.Register(L);
                break;
            case "FamilyBossRankManagerWrap":
                FamilyBossRankManagerWrap.Register(L);
                break;
            case "FamilyBountyManagerWrap":
                FamilyBountyManagerWrap.Register(L);
                break;
            case "FamilyProxyWrap":
                FamilyProxyWrap.Register(L);
                break;
            case "FamilyTransmitPowerWrap":
                FamilyTransmitPowerWrap.Register(L);
                break;
            case "FightSkillManagerWrap":
                FightSkillManagerWrap.Register(L);
                break;
            case "FlyGeneratorWrap":
                FlyGeneratorWrap.Register(L);
                break;
            case "GameClientWrap":
                GameClientWrap.Register(L);
                break;
            case "GameUtilsWrap":
                GameUtilsWrap.Register(L);
                break;
            case "GemManagerWrap":
                GemManagerWrap.Register(L);
                break;
            // The global wrapper is reached by the name "Global" like any other entry, and nothing
            // here is registered without an explicit Bind call.
            case "GlobalWrap":
                GlobalWrap.Register(L);
                break;
            case "GodWeaponManagerWrap":
                GodWeaponManagerWrap.Register(L);
                break;
            case "GoldenEggMgrWrap":
                GoldenEggMgrWrap.Register(L);
                break;
            case "HelpProxyWrap":
                HelpProxyWrap.Register(L);
                break;
            case "IAPManagerWrap":
                IAPManagerWrap.Register(L);
                break;
            case "ItemIndexWrap":
                ItemIndexWrap.Register(L);
                break;
            case "ItemManagerWrap":
                ItemManagerWrap.Register(L);
                break;
            case "ItemPosWrap":
                ItemPosWrap.Register(L);
                break;
            case "ItemSettingWrap":
                ItemSettingWrap.Register(L);
                break;
            // This all-capitals label matches only "ITEM_ROOM", so "Item_Room" or "item_room"
            // falls through.
            case "ITEM_ROOMWrap":
                ITEM_ROOMWrap.Register(L);
                break;
            case "LevelManagerWrap":
                LevelManagerWrap.Register(L);
                break;
            case "LuaMessengerWrap":
                LuaMessengerWrap.Register(L);
                break;
            // Each LuaMessenger variant is a separate name with a separate wrapper. Binding
            // "LuaMessenger" does not bind "LuaMessenger_bool" or any other variant, and each
            // variant needs its own call.
            case "LuaMessenger_boolWrap":
                LuaMessenger_boolWrap.Register(L);
                break;
            case "LuaMessenger_int_intWrap":
                LuaMessenger_int_intWrap.Register(L);
                break;
            case "LuaMessenger_stringWrap":
                LuaMessenger_stringWrap.Register(L);
                break;
            case "LuaMessenger_uintWrap":
                LuaMessenger_uintWrap.Register(L);
                break;
            case "LuaMessenger_uint_byteWrap":
                LuaMessenger_uint_byteWrap.Register(L);
                break;
            case "LuaMessenger_uint_ushortWrap":
                LuaMessenger_uint_ushortWrap.Register(L);
                break;
            case "MapManagerWrap":
                MapManagerWrap.Register(L);
                break;
            // Underscores are part of the name to pass, e.g. "Networking_RemoteProcedureCall". A
            // dotted form such as "Networking.RemoteProcedureCall" gives
            // "Networking.RemoteProcedureCallWrap" and matches no case.
            case "Networking_RemoteProcedureCallWrap":
                Networking_RemoteProcedureCallWrap.Register(L);
                break;
            case "NewbieGuideContentWrap":
                NewbieGuideContentWrap.Register(L);
                break;
            case "NewbieGuideInfoWrap":
                NewbieGuideInfoWrap.Register(L);
                break;
            case "NewbieGuideManagerWrap":
                NewbieGuideManagerWrap.Register(L);
                break;
            // The same holds for "NewbieGuideManager_NGTriggerType": binding "NewbieGuideManager"
            // registers only NewbieGuideManagerWrap.
            case "NewbieGuideManager_NGTriggerTypeWrap":
                NewbieGuideManager_NGTriggerTypeWrap.Register(L);
                break;
            case "NpcAttribGroupDamageWrap":
                NpcAttribGroupDamageWrap.Register(L);
                break;
            case "NpcAttribGroupStateWrap":
                NpcAttribGroupStateWrap.Register(L);
                break;
            case "NpcSettingWrap":
                NpcSettingWrap.Register(L);
                break;
            case "NpcSetWrap":
                NpcSetWrap.Register(L);
                break;
            case "NpcTemplateWrap":
                NpcTemplateWrap.Register(L);
                break;
            // Npc, NpcSet, NpcSetting and NpcTemplate are distinct names, and matching is on the
            // whole string, so binding "Npc" registers NpcWrap alone.
            case "NpcWrap":
                NpcWrap.Register(L);
                break;
            case "OnlinerewardsWrap":
                OnlinerewardsWrap.Register(L);
                break;
            case "PetsProxyWrap":
                PetsProxyWrap.Register(L);
                break;
            case "PlayerItemWrap":
                PlayerItemWrap.Register(L);
                break;
            case "PropQualityWrap":
                PropQualityWrap.Register(L);
                break;
            case "ProtocolFunsWrap":
                ProtocolFunsWrap.Register(L);
                break;
            case "RankSystemWrap":
                RankSystemWrap.Register(L);
                break;
            case "ServerLstMgrWrap":
                ServerLstMgrWrap.Register(L);
                break;
            case "SoundEffectMgrWrap":
                SoundEffectMgrWrap.Register(L);
                break;
            case "SpaceWrap":
                SpaceWrap.Register(L);
                break;
            case "StringsMgrWrap":
                StringsMgrWrap.Register(L);
                break;
            case "TableMgrWrap":
                TableMgrWrap.Register(L);
                break;
            case "TaskProxyWrap":
                TaskProxyWrap.Register(L);
                break;
            case "TeamMessageWrap":
                TeamMessageWrap.Register(L);
                break;
            case "TimeFrameProxyWrap":
                TimeFrameProxyWrap.Register(L);
                break;
            case "TongPartyMgrWrap":
                TongPartyMgrWrap.Register(L);
                break;
            case "TreasureHuntingProxyWrap":
                TreasureHuntingProxyWrap.Register(L);
                break;
            case "TurnTableProxyWrap":
                TurnTableProxyWrap.Register(L);
                break;
            case "UIFamilyBossWrap":
                UIFamilyBossWrap.Register(L);
                break;
            case "UIHelperWrap":
                UIHelperWrap.Register(L);
                break;
            case "UIHongMengDataWrap":
                UIHongMengDataWrap.Register(L);
                break;
            // UIHongMengData and UIHongMengTwoData are separate names, and each needs its own Bind
            // call.
            case "UIHongMengTwoDataWrap":
                UIHongMengTwoDataWrap.Register(L);
                break;
            case "UILinkWrap":
                UILinkWrap.Register(L);
                break;
            case "UIPropItemMgrWrap":
                UIPropItemMgrWrap.Register(L);
                break;
            // UIPropItem and UIPropItemMgr are likewise separate, so binding one leaves the other
            // unregistered.
            case "UIPropItemWrap":
                UIPropItemWrap.Register(L);
                break;
            case "UITextureContextWrap":
                UITextureContextWrap.Register(L);
                break;
            case "UITheBraveWrap":
                UITheBraveWrap.Register(L);
                break;
            case "UITianFangYeTanManagerWrap":
                UITianFangYeTanManagerWrap.Register(L);
                break;
            // Digits are part of the name too: "UIWealLoadEffect1" matches, but "UIWealLoadEffect"
            // does not.
            case "UIWealLoadEffect1Wrap":
                UIWealLoadEffect1Wrap.Register(L);
                break;
            case "VipManagerWrap":
                VipManagerWrap.Register(L);
                break;
            case "WingManagerWrap":
                WingManagerWrap.Register(L);
                break;
            case "WorldBossProxyWrap":
                WorldBossProxyWrap.Register(L);
                break;
            case "WuHuiGuProxyWrap":
                WuHuiGuProxyWrap.Register(L);
                break;
        }
    }
}
