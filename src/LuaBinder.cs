/// <summary>
/// Registers the wrapper for a type name only on its first request. The name gets the "Wrap" suffix
/// before it is matched against the cases below.
/// </summary>
public static class LuaBinder
{
    /// <summary>
    /// Records every name passed in, including names with no matching case, so an unknown name is
    /// never tried again.
    /// </summary>
    public static System.Collections.Generic.List<string> wrapList = new System.Collections.Generic.List<string>();
    public static void Bind(System.IntPtr L, string type = null)
    {
        // A null name does nothing. A repeated name returns early, so Register runs at most once
        // per name for the whole process, even when the state pointer changes.
        if (type == null || wrapList.Contains(type))
            return;
        // The name is recorded before Register runs, so if a Register call throws, that type is
        // never retried.
        wrapList.Add(type);
        type += "Wrap";

        // Names that match no case fall through and do nothing, with no error.
        switch (type)
        {
            case "AchieveManagerWrap":
                AchieveManagerWrap.Register(L);
                break;
            case "ActivityInfoWrap":
                ActivityInfoWrap.Register(L);
                break;
            case "ActivityMgrWrap":
                ActivityMgrWrap.Register(L);
                break;
            case "AnimationBlendModeWrap":
                AnimationBlendModeWrap.Register(L);
                break;
            case "AnimationClipWrap":
                AnimationClipWrap.Register(L);
                break;
            case "AnimationStateWrap":
                AnimationStateWrap.Register(L);
                break;
            case "AnimationWrap":
                AnimationWrap.Register(L);
                break;
            case "ApplicationWrap":
                ApplicationWrap.Register(L);
                break;
            case "AssetBundleWrap":
                AssetBundleWrap.Register(L);
                break;
            case "AsyncOperationWrap":
                AsyncOperationWrap.Register(L);
                break;
            case "AudioClipWrap":
                AudioClipWrap.Register(L);
                break;
            case "AudioSourceWrap":
                AudioSourceWrap.Register(L);
                break;
            case "BehaviourWrap":
                BehaviourWrap.Register(L);
                break;
            case "BlendWeightsWrap":
                BlendWeightsWrap.Register(L);
                break;
            case "BoxColliderWrap":
                BoxColliderWrap.Register(L);
                break;
            case "BraveEVEProxyWrap":
                BraveEVEProxyWrap.Register(L);
                break;
            case "BtnPasteWrap":
                BtnPasteWrap.Register(L);
                break;
            case "CameraClearFlagsWrap":
                CameraClearFlagsWrap.Register(L);
                break;
            case "CameraWrap":
                CameraWrap.Register(L);
                break;
            case "CampProxyWrap":
                CampProxyWrap.Register(L);
                break;
            case "ChangeInfoWrap":
                ChangeInfoWrap.Register(L);
                break;
            case "CharacterControllerWrap":
                CharacterControllerWrap.Register(L);
                break;
            case "ClientProxyWrap":
                ClientProxyWrap.Register(L);
                break;
            case "ColliderWrap":
                ColliderWrap.Register(L);
                break;
            case "ColorWrap":
                ColorWrap.Register(L);
                break;
            case "CommonMaterialDataWrap":
                CommonMaterialDataWrap.Register(L);
                break;
            case "ComponentWrap":
                ComponentWrap.Register(L);
                break;
            case "CountryGuardingProxyWrap":
                CountryGuardingProxyWrap.Register(L);
                break;
            case "DebuggerWrap":
                DebuggerWrap.Register(L);
                break;
            case "DelegateFactoryWrap":
                DelegateFactoryWrap.Register(L);
                break;
            case "DelegateWrap":
                DelegateWrap.Register(L);
                break;
            case "DngProxyWrap":
                DngProxyWrap.Register(L);
                break;
            case "DynamicAtlasMgrWrap":
                DynamicAtlasMgrWrap.Register(L);
                break;
            case "eLoginStateWrap":
                eLoginStateWrap.Register(L);
                break;
            case "EnumWrap":
                EnumWrap.Register(L);
                break;
            case "eRewardTypeWrap":
                eRewardTypeWrap.Register(L);
                break;
            case "EventDelegateWrap":
                EventDelegateWrap.Register(L);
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
            case "GameObjectWrap":
                GameObjectWrap.Register(L);
                break;
            case "GameUtilsWrap":
                GameUtilsWrap.Register(L);
                break;
            case "GemManagerWrap":
                GemManagerWrap.Register(L);
                break;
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
            case "IEnumeratorWrap":
                IEnumeratorWrap.Register(L);
                break;
            case "InputWrap":
                InputWrap.Register(L);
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
            case "ItemWrap":
                ItemWrap.Register(L);
                break;
            case "ITEM_ROOMWrap":
                ITEM_ROOMWrap.Register(L);
                break;
            case "KeyCodeWrap":
                KeyCodeWrap.Register(L);
                break;
            case "LevelManagerWrap":
                LevelManagerWrap.Register(L);
                break;
            case "LightTypeWrap":
                LightTypeWrap.Register(L);
                break;
            case "LightWrap":
                LightWrap.Register(L);
                break;
            case "List_NewbieGuideContentWrap":
                List_NewbieGuideContentWrap.Register(L);
                break;
            case "List_objectWrap":
                List_objectWrap.Register(L);
                break;
            case "LuaEnumTypeWrap":
                LuaEnumTypeWrap.Register(L);
                break;
            case "LuaMessengerWrap":
                LuaMessengerWrap.Register(L);
                break;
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
            case "MagicAttribWrap":
                MagicAttribWrap.Register(L);
                break;
            case "MapManagerWrap":
                MapManagerWrap.Register(L);
                break;
            case "MapPosWrap":
                MapPosWrap.Register(L);
                break;
            case "MapSettingInfoWrap":
                MapSettingInfoWrap.Register(L);
                break;
            case "MaterialWrap":
                MaterialWrap.Register(L);
                break;
            case "MeshColliderWrap":
                MeshColliderWrap.Register(L);
                break;
            case "MeshRendererWrap":
                MeshRendererWrap.Register(L);
                break;
            case "MonoBehaviourWrap":
                MonoBehaviourWrap.Register(L);
                break;
            case "MSG_TaskRefreshWrap":
                MSG_TaskRefreshWrap.Register(L);
                break;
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
            case "NpcWrap":
                NpcWrap.Register(L);
                break;
            case "ObjectWrap":
                ObjectWrap.Register(L);
                break;
            case "OnlinerewardsWrap":
                OnlinerewardsWrap.Register(L);
                break;
            case "ParticleAnimatorWrap":
                ParticleAnimatorWrap.Register(L);
                break;
            case "ParticleEmitterWrap":
                ParticleEmitterWrap.Register(L);
                break;
            case "ParticleRendererWrap":
                ParticleRendererWrap.Register(L);
                break;
            case "ParticleSystemWrap":
                ParticleSystemWrap.Register(L);
                break;
            case "PetsProxyWrap":
                PetsProxyWrap.Register(L);
                break;
            case "PhysicsWrap":
                PhysicsWrap.Register(L);
                break;
            case "PlayerItemWrap":
                PlayerItemWrap.Register(L);
                break;
            case "PlayerSettingWrap":
                PlayerSettingWrap.Register(L);
                break;
            case "PlayerWrap":
                PlayerWrap.Register(L);
                break;
            case "PlayModeWrap":
                PlayModeWrap.Register(L);
                break;
            case "PropQualityWrap":
                PropQualityWrap.Register(L);
                break;
            case "ProtocolFunsWrap":
                ProtocolFunsWrap.Register(L);
                break;
            case "QualitySettingsWrap":
                QualitySettingsWrap.Register(L);
                break;
            case "QueueModeWrap":
                QueueModeWrap.Register(L);
                break;
            case "RankSystemWrap":
                RankSystemWrap.Register(L);
                break;
            case "RendererWrap":
                RendererWrap.Register(L);
                break;
            case "RenderSettingsWrap":
                RenderSettingsWrap.Register(L);
                break;
            case "RenderTextureWrap":
                RenderTextureWrap.Register(L);
                break;
            case "ScreenWrap":
                ScreenWrap.Register(L);
                break;
            case "ServerLstMgrWrap":
                ServerLstMgrWrap.Register(L);
                break;
            case "SimpleFramework_AppConstWrap":
                SimpleFramework_AppConstWrap.Register(L);
                break;
            case "SimpleFramework_ByteBufferWrap":
                SimpleFramework_ByteBufferWrap.Register(L);
                break;
            case "SimpleFramework_LuaBehaviourWrap":
                SimpleFramework_LuaBehaviourWrap.Register(L);
                break;
            case "SimpleFramework_LuaHelperWrap":
                SimpleFramework_LuaHelperWrap.Register(L);
                break;
            case "SimpleFramework_Manager_MusicManagerWrap":
                SimpleFramework_Manager_MusicManagerWrap.Register(L);
                break;
            case "SimpleFramework_Manager_NetworkManagerWrap":
                SimpleFramework_Manager_NetworkManagerWrap.Register(L);
                break;
            case "SimpleFramework_Manager_PanelManagerWrap":
                SimpleFramework_Manager_PanelManagerWrap.Register(L);
                break;
            case "SimpleFramework_Manager_ResourceManagerWrap":
                SimpleFramework_Manager_ResourceManagerWrap.Register(L);
                break;
            case "SimpleFramework_Manager_TimerManagerWrap":
                SimpleFramework_Manager_TimerManagerWrap.Register(L);
                break;
            case "SimpleFramework_UtilWrap":
                SimpleFramework_UtilWrap.Register(L);
                break;
            case "SimpleFramework_WrapGridWrap":
                SimpleFramework_WrapGridWrap.Register(L);
                break;
            case "SkinnedMeshRendererWrap":
                SkinnedMeshRendererWrap.Register(L);
                break;
            case "SleepTimeoutWrap":
                SleepTimeoutWrap.Register(L);
                break;
            case "SoundEffectMgrWrap":
                SoundEffectMgrWrap.Register(L);
                break;
            case "SpaceWrap":
                SpaceWrap.Register(L);
                break;
            case "SphereColliderWrap":
                SphereColliderWrap.Register(L);
                break;
            case "StringsMgrWrap":
                StringsMgrWrap.Register(L);
                break;
            case "stringWrap":
                stringWrap.Register(L);
                break;
            case "System_ObjectWrap":
                System_ObjectWrap.Register(L);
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
            case "TestDelegateListenerWrap":
                TestDelegateListenerWrap.Register(L);
                break;
            case "TestEventListenerWrap":
                TestEventListenerWrap.Register(L);
                break;
            case "TestLuaDelegateWrap":
                TestLuaDelegateWrap.Register(L);
                break;
            case "TextureWrap":
                TextureWrap.Register(L);
                break;
            case "TimeFrameProxyWrap":
                TimeFrameProxyWrap.Register(L);
                break;
            case "TimeWrap":
                TimeWrap.Register(L);
                break;
            case "TongPartyMgrWrap":
                TongPartyMgrWrap.Register(L);
                break;
            case "TouchPhaseWrap":
                TouchPhaseWrap.Register(L);
                break;
            case "TrackedReferenceWrap":
                TrackedReferenceWrap.Register(L);
                break;
            case "TransformWrap":
                TransformWrap.Register(L);
                break;
            case "TreasureHuntingProxyWrap":
                TreasureHuntingProxyWrap.Register(L);
                break;
            case "TurnTableProxyWrap":
                TurnTableProxyWrap.Register(L);
                break;
            case "TypeWrap":
                TypeWrap.Register(L);
                break;
            case "UIButtonColorWrap":
                UIButtonColorWrap.Register(L);
                break;
            case "UIButtonWrap":
                UIButtonWrap.Register(L);
                break;
            case "UIDragScrollViewWrap":
                UIDragScrollViewWrap.Register(L);
                break;
            case "UIEventListenerWrap":
                UIEventListenerWrap.Register(L);
                break;
            case "UIFamilyBossWrap":
                UIFamilyBossWrap.Register(L);
                break;
            case "UIGridWrap":
                UIGridWrap.Register(L);
                break;
            case "UIHelperWrap":
                UIHelperWrap.Register(L);
                break;
            case "UIHongMengDataWrap":
                UIHongMengDataWrap.Register(L);
                break;
            case "UIHongMengTwoDataWrap":
                UIHongMengTwoDataWrap.Register(L);
                break;
            case "UIInputWrap":
                UIInputWrap.Register(L);
                break;
            case "UILabelWrap":
                UILabelWrap.Register(L);
                break;
            case "UILinkWrap":
                UILinkWrap.Register(L);
                break;
            case "UIManagerWrap":
                UIManagerWrap.Register(L);
                break;
            case "UIPanelWrap":
                UIPanelWrap.Register(L);
                break;
            case "UIPropItemMgrWrap":
                UIPropItemMgrWrap.Register(L);
                break;
            case "UIPropItemWrap":
                UIPropItemWrap.Register(L);
                break;
            case "UIRectWrap":
                UIRectWrap.Register(L);
                break;
            case "UIScrollViewWrap":
                UIScrollViewWrap.Register(L);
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
            case "UITweener_StyleWrap":
                UITweener_StyleWrap.Register(L);
                break;
            case "UIWealLoadEffect1Wrap":
                UIWealLoadEffect1Wrap.Register(L);
                break;
            case "UIWidgetContainerWrap":
                UIWidgetContainerWrap.Register(L);
                break;
            case "UIWidgetWrap":
                UIWidgetWrap.Register(L);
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
            case "WWWWrap":
                WWWWrap.Register(L);
                break;
        }
    }
}
