/*
 * Keeps one on/off flag per main-screen tip kind and pushes each change to the callbacks that UI
 * code registers for that kind. Init subscribes handlers to many Messenger events. Each handler
 * recomputes a flag, either from a game manager or from the event argument, and passes it to
 * InvokeStateFunc. InvokeStateFunc stores the flag in _mTipState and calls the registered
 * callback, plus the PublicRid callback, with the same value. When "PlayerLoginEnd" arrives,
 * NotifyOnLoginOver sends the family requests and recomputes most flags in one pass. Other
 * handlers add or remove quick chat tips in the main UI chat panel instead, and Release removes
 * the subscriptions that Init added.
 */
using System.Collections.Generic;
using UnityEngine;
using FendeDex;

/// <summary>
/// Holds the objects and camera settings for a model drawn into a UI texture: mesh, texture, root
/// node, effects, camera and rotation helper.
/// </summary>
public class UIModelArgs
{
    public AvatarMesh avatarMesh;
    public UITexture texture;
    public GameObject rootNode;
    /// <summary>
    /// The effect and bind-rotate lists start empty rather than null, so callers can Add to them
    /// without allocating first.
    /// </summary>
    public List<string> effectAbName = new List<string>();
    public List<string> effectResName = new List<string>();
    public List<VisualEffect> effectInstance = new List<VisualEffect>();
    public List<bool> bindRotate = new List<bool>();
    public Camera camera;
    public float fieldOfView;
    public bool hasReflection;
    /// <summary>
    /// The camera position, camera rotation and reflection offset default to the zero vector until
    /// a caller sets them.
    /// </summary>
    public Vector3 cameraPosition = Vector3.zero;
    public Vector3 cameraRotation = Vector3.zero;
    public Vector3 reflectionOffset = Vector3.zero;
    public RotateObj rotateObj;
}

/// <summary>
/// Singleton that owns the tip flags and their callbacks; Init must run before any event can update
/// a flag.
/// </summary>
public class UIMainTips : Singleton<UIMainTips>
{
    /// <summary>
    /// Each value is a key in both dictionaries. PublicRid is special: InvokeStateFunc also calls
    /// its callback when another registered kind changes.
    /// </summary>
    public enum MainTipType
    {
        FamilyApplication,                                              //家族申请
        FamilyInvited,                                                  //家族邀请
        FamilyMilitarySkill,                                            //军团技能提升
        FamilyDonateCount,                                              //可捐赠次数
        PrivateChat,
        FriendApplication,                                              //好友请求
        Skill,                                                          //技能提升
        Activity,
        AddHudTitle,
        AchieveTip,
        ActiveEventCount,
        NewActiveEvent,
        EquipDevelop,
        PublicRid,
        FamilyBuildUpgrade,                                             //家族建筑可升级
        PlayerCard,
        FamilyGetBankBouns,
        Wing,
        Weapon,
        HudTitle,
        AbTitle,
        RankWeal,
        LifeSkill,
    }

    /// <summary>
    /// Receives the new flag value for one tip kind.
    /// </summary>
    public delegate void StateFunc(bool state);

    /// <summary>
    /// Multicast callbacks per tip kind, built by AddMsg. After RemoveMsg drops the last handler,
    /// the key can remain with a null value.
    /// </summary>
    Dictionary<MainTipType, StateFunc> _mStateDict = new Dictionary<MainTipType, StateFunc>();
    /// <summary>
    /// Last flag per tip kind. Only InvokeStateFunc writes it, and RemoveTipState deletes it.
    /// </summary>
    Dictionary<MainTipType, bool> _mTipState = new Dictionary<MainTipType, bool>();

    /// <summary>
    /// Compared with item.index in OnAddItem and OnSyncItemCount, and counted in the bag by
    /// CheckMilitartySkill.
    /// </summary>
    public ItemIndex MilitarySkillItemIndex
    {
        get;
        private set;
    }

    /// <summary>
    /// Subscribes the handlers first and only then sets the item index, so an event handled inside
    /// RegMsg would still see the old index value.
    /// </summary>
    public void Init()
    {
        RegMsg();
        MilitarySkillItemIndex = new ItemIndex { nGenre = 18, nDetailType = 142, nParticular = 1, nLevel = 1 };
    }

    public override void Release()
    {
        UnRegMsg();
        base.Release();
    }

    /// <summary>
    /// When a callback is already stored, the new one is combined with it through +=. Otherwise,
    /// including when the key holds null after removals, the new one is stored directly.
    /// Registering does not replay the current flag, so callers can read GetTipState for it.
    /// </summary>
    public void AddMsg(MainTipType tipType, StateFunc func)
    {
        var tempFc = _mStateDict.GetValue(tipType);
        if(tempFc != null)
            _mStateDict[tipType] += func;
        else
            _mStateDict[tipType] = func;
    }

    /// <summary>
    /// Does nothing when no callback is stored. Removing the last handler leaves null under the
    /// key, which is why InvokeStateFunc checks for null before calling.
    /// </summary>
    public void RemoveMsg(MainTipType tipType, StateFunc func)
    {
        var tempFc = _mStateDict.GetValue(tipType);
        if(tempFc != null)
            _mStateDict[tipType] -= func;
    }

    /// <summary>
    /// Returns the last stored flag. For a kind never set, or one cleared by RemoveTipState, it
    /// returns whatever GetValue yields for a missing key.
    /// </summary>
    public bool GetTipState(UIMainTips.MainTipType tipType)
    {
        return _mTipState.GetValue(tipType);
    }

    /// <summary>
    /// Tells that kind's callback false, then forgets the stored flag. Unlike InvokeStateFunc, it
    /// does not notify the PublicRid callback.
    /// </summary>
    public void RemoveTipState(MainTipType mType)
    {
        if(_mStateDict.ContainsKey(mType) && _mStateDict[mType] != null)
            _mStateDict[mType](false);
        if(_mTipState.ContainsKey(mType))
            _mTipState.Remove(mType);
    }

    /// <summary>
    /// Every key and generic signature here is repeated in UnRegMsg, so a new subscription needs a
    /// matching removal there. Both "Key_Msg_ActivityNotice" (bool) and
    /// "Key_RefreshActTreasureTips" (no argument) go to UpdateActivityNotice; overload resolution
    /// picks the matching overload.
    /// </summary>
    void RegMsg()
    {
        Messenger.AddListener("PlayerLoginEnd", NotifyOnLoginOver);
        Messenger<int>.AddListener("FamilyMsg_NotifyApplication", OnFamilyApplicationNotify);
        Messenger<int>.AddListener("FamilyMsg_NotifyInvited", OnFamilyInvitedNotify);
        Messenger<bool>.AddListener(MessengerKeyDefine.RelationNotify, OnRelationNotify);
        Messenger<ChannelType, string>.AddListener("Key_UpdateChatChannel", OnNotifyChat);
        Messenger.AddListener("Key_RemainFightSkillPoint", OnRemainPointChange);
        Messenger<bool>.AddListener("Key_Msg_ActivityNotice", UpdateActivityNotice);
        Messenger<int>.AddListener("Key_UIAchieveComplete", AchieveCallBack);
        Messenger.AddListener("Key_CheckEquipEndurance", ItemChangeDurabilityNotify);
        Messenger.AddListener(MessengerKeyDefine.PrivateChatNumChange, OnPrivateChatMsgNumChange);
        Messenger<uint, byte>.AddListener("AddItem", OnAddItem);
        Messenger<uint, ushort>.AddListener("Key_SyncItemCount", OnSyncItemCount);
        Messenger<uint>.AddListener("RemoveItem", OnRemoveItem);
        Messenger<ITEM_ROOM, ITEM_ROOM>.AddListener("UpdateItemRoom", OnUpdateItemRoom);
        Messenger.AddListener("FamilyMsg_CultivateNotice", CheckMilitartySkill);
        Messenger.AddListener("FamilyMsg_UpgradeBuildNotice", CheckBuildCanUpgrade);
        Messenger.AddListener("FamilyMsg_CanGetBankBouns", CheckBankBouns);
        Messenger<bool>.AddListener("ActiveEvent_NewActiveEventNotice", OnNoticeNewActiveEvent);
        Messenger<int>.AddListener("ActiveEvent_ActiveEventCountNotice", OnNoticeActiveEvent);
        Messenger<int>.AddListener("FamilyMsg_NotifyDonateCount", OnNotifyDonateCnt);
        Messenger<bool>.AddListener("Key_CheckBagIsFilled", BagIsFilled);
        Messenger<bool>.AddListener("Key_CheckPlayerMakePoint", CheckMakePointIsFilled);
        Messenger<bool>.AddListener("Key_CheckAutoMedicineCount", AutoMedicineCount);
        Messenger<bool>.AddListener("Key_CheckPetCurLife", CheckCurPetLife);
        Messenger<bool>.AddListener("Key_EquipDevelopTips", OnEquipDevelopTips);
        Messenger<bool>.AddListener("Key_CardTips", OnCardTips);
        Messenger.AddListener("Key_WingRedPoint", OnUpdateWingRedPoint);
        Messenger.AddListener("Key_WeaponRedPoint", OnUpdateWeaponRedPoint);
        Messenger<eCurrencyType>.AddListener("Key_PlayerMoneyChange", OnMoneyChange);
        Messenger<Networking.TITLE_CORE_DATA_PROTOCOL, PlayerTitle.KE_TITLE_SUBPROTOCOL>.AddListener("Key_UpdateHUDTitle", OnUpdateTitle);
        Messenger<int>.AddListener("Key_BattlePointChange", OnBattlePointChange);
        Messenger<Npc>.AddListener("Key_UpdateABTitle", OnUpdateAbTitle);
        Messenger.AddListener("Key_RefreshRankWealTips", RefreshRankWealTips);
        Messenger.AddListener("Key_PlayerMkpChange", OnLifeSkill);
        Messenger<KE_WardrobeType, uint>.AddListener("Key_WardrobeActive", OnWardrobeActive);
        Messenger.AddListener("Key_RefreshActTreasureTips", UpdateActivityNotice);
    }

    void UnRegMsg()
    {
        Messenger.RemoveListener("FamilyMsg_CultivateNotice", CheckMilitartySkill);
        Messenger.RemoveListener("PlayerLoginEnd", NotifyOnLoginOver);

        Messenger<int>.RemoveListener("FamilyMsg_NotifyApplication", OnFamilyApplicationNotify);
        Messenger<int>.RemoveListener("FamilyMsg_NotifyInvited", OnFamilyInvitedNotify);
        Messenger<bool>.RemoveListener(MessengerKeyDefine.RelationNotify, OnRelationNotify);
        Messenger<ChannelType, string>.RemoveListener("Key_UpdateChatChannel", OnNotifyChat);
        Messenger.RemoveListener("Key_RemainFightSkillPoint", OnRemainPointChange);
        Messenger<bool>.RemoveListener("Key_Msg_ActivityNotice", UpdateActivityNotice);
        Messenger<int>.RemoveListener("Key_UIAchieveComplete", AchieveCallBack);
        Messenger.RemoveListener("Key_CheckEquipEndurance", ItemChangeDurabilityNotify);
        Messenger.RemoveListener(MessengerKeyDefine.PrivateChatNumChange, OnPrivateChatMsgNumChange);
        Messenger.RemoveListener("FamilyMsg_UpgradeBuildNotice", CheckBuildCanUpgrade);
        Messenger<uint, byte>.RemoveListener("AddItem", OnAddItem);
        Messenger<uint, ushort>.RemoveListener("Key_SyncItemCount", OnSyncItemCount);
        Messenger<uint>.RemoveListener("RemoveItem", OnRemoveItem);
        Messenger<ITEM_ROOM, ITEM_ROOM>.RemoveListener("UpdateItemRoom", OnUpdateItemRoom);
        Messenger.RemoveListener("FamilyMsg_CanGetBankBouns", CheckBankBouns);
        Messenger<bool>.RemoveListener("ActiveEvent_NewActiveEventNotice", OnNoticeNewActiveEvent);
        Messenger<int>.RemoveListener("ActiveEvent_ActiveEventCountNotice", OnNoticeActiveEvent);
        Messenger<int>.RemoveListener("FamilyMsg_NotifyDonateCount", OnNotifyDonateCnt);
        Messenger<bool>.RemoveListener("Key_CheckBagIsFilled", BagIsFilled);
        Messenger<bool>.RemoveListener("Key_CheckPlayerMakePoint", CheckMakePointIsFilled);
        Messenger<bool>.RemoveListener("Key_CheckAutoMedicineCount", AutoMedicineCount);
        Messenger<bool>.RemoveListener("Key_CheckPetCurLife", CheckCurPetLife);
        Messenger<bool>.RemoveListener("Key_EquipDevelopTips", OnEquipDevelopTips);
        Messenger<bool>.RemoveListener("Key_CardTips", OnCardTips);
        Messenger.RemoveListener("Key_WingRedPoint", OnUpdateWingRedPoint);
        Messenger.RemoveListener("Key_WeaponRedPoint", OnUpdateWeaponRedPoint);
        Messenger<eCurrencyType>.RemoveListener("Key_PlayerMoneyChange", OnMoneyChange);
        Messenger<Networking.TITLE_CORE_DATA_PROTOCOL, PlayerTitle.KE_TITLE_SUBPROTOCOL>.RemoveListener("Key_UpdateHUDTitle", OnUpdateTitle);
        Messenger<int>.RemoveListener("Key_BattlePointChange", OnBattlePointChange);
        Messenger<Npc>.RemoveListener("Key_UpdateABTitle", OnUpdateAbTitle);
        Messenger.RemoveListener("Key_RefreshRankWealTips", RefreshRankWealTips);
        Messenger.RemoveListener("Key_PlayerMkpChange", OnLifeSkill);
        Messenger<KE_WardrobeType, uint>.RemoveListener("Key_WardrobeActive", OnWardrobeActive);
        Messenger.RemoveListener("Key_RefreshActTreasureTips", UpdateActivityNotice);
    }

    /// <summary>
    /// Sends the family requests first, then recomputes each flag from current local data. Skill,
    /// PrivateChat, EquipDevelop and FamilyDonateCount are pushed directly, and the others go
    /// through their usual handlers.
    /// </summary>
    void NotifyOnLoginOver()
    {
        FamilyRequestsToServer();
        InvokeStateFunc(MainTipType.Skill, CheckSkillState());
        InvokeStateFunc(MainTipType.PrivateChat, CheckNewMsg());
        InvokeStateFunc(MainTipType.EquipDevelop, UIEquipDevelopData.HasEquipDevelopTips());
        // CheckCanDonate is called without a count here, so the default of 0 makes this flag true
        // after login.
        InvokeStateFunc(MainTipType.FamilyDonateCount, CheckCanDonate());
        CheckMilitartySkill();
        CheckBuildCanUpgrade();
        CheckBankBouns();
        OnUpdateWingRedPoint();
        OnUpdateWeaponRedPoint();
        // OnUpdateTitle ignores both of its arguments, so null data and any subprotocol value give
        // the same result.
        OnUpdateTitle(null, PlayerTitle.KE_TITLE_SUBPROTOCOL.emTITLE_SUBPROTOCOL_S2C_ADD_TITLE);
        OnUpdateAbTitle(null);
        RefreshRankWealTips();
        OnLifeSkill();
        UpdateActivityNotice();
    }

    /// <summary>
    /// Returns true only for a count of exactly 0. For example, 0 gives true, while 3 or -1 gives
    /// false.
    /// </summary>
    bool CheckCanDonate(int rHaveDonateCount = 0)
    {
        if(rHaveDonateCount == 0)
            return true;
        else
            return false;
    }

    void OnNotifyDonateCnt(int cnt)
    {
        InvokeStateFunc(MainTipType.FamilyDonateCount, CheckCanDonate(cnt));
    }

    void OnFamilyApplicationNotify(int cnt)
    {
        InvokeStateFunc(MainTipType.FamilyApplication, cnt > 0);
    }

    /// <summary>
    /// Asks FamilyManager for cultivate, donate, invite and own-family information.
    /// </summary>
    void FamilyRequestsToServer()
    {
        FamilyManager.Instance.ShowCultivateInfo();
        FamilyManager.Instance.ShowDonateInfo();
        FamilyManager.Instance.ShowInvite();
        FamilyManager.Instance.ShowSelfFamilyInfo();
    }

    void OnFamilyInvitedNotify(int cnt)
    {
        InvokeStateFunc(MainTipType.FamilyInvited, cnt > 0);
    }

    /// <summary>
    /// Acts only while the "UIEquipDevelop" system is open. If the endurance check passes and the
    /// player's npc is in fight state, it adds the equip quick tip and a screen message. If the
    /// check passes outside fight, it adds only the tip. Otherwise it removes the tip.
    /// CheckEndurance can be evaluated twice in one call.
    /// </summary>
    void ItemChangeDurabilityNotify()
    {
        if(OpenSystemManager.Instance.IsOpened("UIEquipDevelop"))
        {
            if(UIDurTips.Instance.CheckEndurance() && Player.me.GetNpc().fightState == NpcFightState.eNFS_FIGHT)
            {
                UIManager.Instance.mUIMain.mChat.AddQuickChatUITip(ChannelType.eCT_Equip);
                UIScreenTips.Instance.AddScreenMsg(StringsMgr.GetString("UIRepairRemindInfo"));
            }
            else if(UIDurTips.Instance.CheckEndurance())
            {
                UIManager.Instance.mUIMain.mChat.AddQuickChatUITip(ChannelType.eCT_Equip);
            }
            else
            {
                UIManager.Instance.mUIMain.mChat.RemoveQuickChatUITip(ChannelType.eCT_Equip);
            }
        }
    }

    /// <summary>
    /// Acts only while "UISetting" is open. A true argument adds the auto-medicine quick tip, and
    /// false removes it.
    /// </summary>
    void AutoMedicineCount(bool isEnough)
    {
        if(OpenSystemManager.Instance.IsOpened("UISetting"))
        {
            if(isEnough)
                UIManager.Instance.mUIMain.mChat.AddQuickChatUITip(ChannelType.eCT_AutoMediMessage);
            else
                UIManager.Instance.mUIMain.mChat.RemoveQuickChatUITip(ChannelType.eCT_AutoMediMessage);
        }
    }

    /// <summary>
    /// Acts only while "UILifeSkill" is open, adding or removing the make-point quick tip to match
    /// the argument.
    /// </summary>
    void CheckMakePointIsFilled(bool isFilled)
    {
        if(OpenSystemManager.Instance.IsOpened("UILifeSkill"))
        {
            if(isFilled)
                UIManager.Instance.mUIMain.mChat.AddQuickChatUITip(ChannelType.eCT_MakePoint);
            else
                UIManager.Instance.mUIMain.mChat.RemoveQuickChatUITip(ChannelType.eCT_MakePoint);
        }
    }

    /// <summary>
    /// Unlike the neighbouring handlers, this one has no open-system check, so the bag-full tip
    /// follows the argument at all times.
    /// </summary>
    void BagIsFilled(bool isFilled)
    {
        if(isFilled)
            UIManager.Instance.mUIMain.mChat.AddQuickChatUITip(ChannelType.eCT_BagIsFilled);
        else
            UIManager.Instance.mUIMain.mChat.RemoveQuickChatUITip(ChannelType.eCT_BagIsFilled);
    }

    /// <summary>
    /// Acts only while "UIPets" is open, adding or removing the pet-life quick tip to match the
    /// argument.
    /// </summary>
    void CheckCurPetLife(bool isFilled)
    {
        if(OpenSystemManager.Instance.IsOpened("UIPets"))
        {
            if(isFilled)
            {
                UIManager.Instance.mUIMain.mChat.AddQuickChatUITip(ChannelType.eCT_PetCurLife);
            }
            else
            {
                UIManager.Instance.mUIMain.mChat.RemoveQuickChatUITip(ChannelType.eCT_PetCurLife);
            }
        }
    }

    void OnRelationNotify(bool state)
    {
        InvokeStateFunc(MainTipType.FriendApplication, state);
    }

    /// <summary>
    /// Ignores every channel except Private. It refreshes the private-chat flag, then plays UI
    /// audio 4050 when ChatManager's last chat info has type OneToSelf.
    /// </summary>
    void OnNotifyChat(ChannelType tp, string target)
    {
        if(tp == ChannelType.Private)
        {
            OnPrivateChatMsgNumChange();
            if(ChatManager.instance.LastChatInfo.mChatType == ChatManager.ChatType.OneToSelf)
                ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().PlayUIAudio(4050);
        }
    }

    /// <summary>
    /// Pushes true as soon as any review count is above zero and returns without reading further.
    /// An empty or all-zero dictionary pushes false. The test matches CheckNewMsg.
    /// </summary>
    void OnPrivateChatMsgNumChange()
    {
        var reviewDict = ChatManager.instance.GetPrivateChatReview();
        foreach(var review in reviewDict)
        {
            if(review.Value > 0)
            {
                InvokeStateFunc(MainTipType.PrivateChat, true);
                return;
            }
        }

        InvokeStateFunc(MainTipType.PrivateChat, false);
    }

    void OnRemainPointChange()
    {
        InvokeStateFunc(MainTipType.Skill, CheckSkillState());
    }

    /// <summary>
    /// True as soon as one skill in the route list for argument 1 passes CheckRouteSkillCanUpgrade;
    /// an empty list gives false.
    /// </summary>
    bool CheckSkillState()
    {
        var mList = Player.me.GetNpc().skillList.GetRouteAllSkillList(1);
        for(int i = 0; i < mList.Count; i++)
        {
            if(UISkillPoint.CheckRouteSkillCanUpgrade(mList[i]))
                return true;
        }
        return false;
    }

    bool CheckNewMsg()
    {
        var reviewDict = ChatManager.instance.GetPrivateChatReview();
        bool tip = false;
        foreach(var review in reviewDict)
        {
            if(review.Value > 0)
            {
                tip = true;
                break;
            }
        }
        return tip;
    }

    /// <summary>
    /// Only this no-argument overload checks whether "UIActivity" is open. The bool overload,
    /// called straight by its event, skips that check.
    /// </summary>
    void UpdateActivityNotice()
    {
        if(OpenSystemManager.Instance.IsOpened("UIActivity"))
        {
            UpdateActivityNotice(ActivityMgr.Instance.HasTips());
        }
    }

    /// <summary>
    /// The flag is true when the argument is true or the current activity value is below the
    /// maximum. For example, false with 80 of 100 gives true, and false with 100 of 100 gives
    /// false.
    /// </summary>
    void UpdateActivityNotice(bool state)
    {
        InvokeStateFunc(MainTipType.Activity, state || ActivityMgr.Instance.GetCurrentActValue() < ActivityMgr.Instance.MaxActivityValue);
    }

    /// <summary>
    /// Any achievement id sets the flag true. Within this class, only RemoveTipState clears it.
    /// </summary>
    void AchieveCallBack(int achieve)
    {
        InvokeStateFunc(MainTipType.AchieveTip, true);
    }

    /// <summary>
    /// Stores the flag even when nobody listens. Callbacks run only when the kind has a key in
    /// _mStateDict. PublicRid then receives the same value, not a combined one, so it reflects
    /// whichever kind changed last. If tipType is PublicRid itself, its callback runs twice.
    /// </summary>
    void InvokeStateFunc(MainTipType tipType, bool state)
    {
        _mTipState[tipType] = state;
        if(_mStateDict.ContainsKey(tipType))
        {
            if(_mStateDict[tipType] != null)
                _mStateDict[tipType](state);
            if(_mStateDict.ContainsKey(MainTipType.PublicRid) && _mStateDict[MainTipType.PublicRid] != null)
            {
                _mStateDict[MainTipType.PublicRid](state);
            }
        }
    }

    /// <summary>
    /// Ignored until login has ended. A matching item sets the skill flag true directly, without
    /// the upgradable-skill count that OnSyncItemCount and CheckMilitartySkill also require.
    /// </summary>
    void OnAddItem(uint id, byte way)
    {
        if(!GameClient.Instance.IsLoginEnd)
            return;
        var item = ItemManager.instance.GetItemByID(id);

        if(item.index == MilitarySkillItemIndex)
        {
            InvokeStateFunc(MainTipType.FamilyMilitarySkill, true);
        }
        // These broadcasts reach this class's own OnUpdateWingRedPoint and OnUpdateWeaponRedPoint
        // listeners, along with any other subscribers.
        Messenger.Broadcast("Key_WingRedPoint");
        Messenger.Broadcast("Key_WeaponRedPoint");
        OnUpdateAbTitle();
        // The life-skill flag is recomputed only for items whose info has ProduceRecipes.
        if(item.info.ProduceRecipes != null)
        {
            OnLifeSkill();
        }
    }

    /// <summary>
    /// Has no login check of its own; OnUpdateAbTitle and OnLifeSkill check login themselves. For a
    /// matching item, the flag is true only when num &gt; 0 and at least one skill id can be
    /// upgraded. For example, num 0 gives false.
    /// </summary>
    void OnSyncItemCount(uint id, ushort num)
    {
        var item = ItemManager.instance.GetItemByID(id);
        if(item.index == MilitarySkillItemIndex)
        {
            InvokeStateFunc(MainTipType.FamilyMilitarySkill, num > 0 && FamilyProxy.mCanUpgradeSkillIds.Count > 0);
        }
        Messenger.Broadcast("Key_WingRedPoint");
        Messenger.Broadcast("Key_WeaponRedPoint");
        OnUpdateAbTitle();
        if(item.info.ProduceRecipes != null)
        {
            OnLifeSkill();
        }
    }

    /// <summary>
    /// The id is ignored. Every flag that depends on bag contents is recomputed, and the wing and
    /// weapon broadcasts are sent.
    /// </summary>
    void OnRemoveItem(uint id)
    {
        CheckMilitartySkill();
        OnUpdateAbTitle();
        OnLifeSkill();
        Messenger.Broadcast("Key_WingRedPoint");
        Messenger.Broadcast("Key_WeaponRedPoint");
    }

    /// <summary>
    /// Any move where either side is the main bag reuses OnRemoveItem, passing 0 because that id is
    /// not read.
    /// </summary>
    void OnUpdateItemRoom(ITEM_ROOM pick, ITEM_ROOM drop)
    {
        if(pick == ITEM_ROOM.MAINBAG || drop == ITEM_ROOM.MAINBAG)
        {
            OnRemoveItem(0);
        }
    }

    void OnNoticeActiveEvent(int eventCount)
    {
        InvokeStateFunc(MainTipType.ActiveEventCount, eventCount > 0);
    }

    void OnNoticeNewActiveEvent(bool state)
    {
        InvokeStateFunc(MainTipType.NewActiveEvent, state);
    }

    void OnMoneyChange(eCurrencyType type)
    {
        OnEquipDevelopTips(UIEquipDevelopData.HasEquipDevelopTips());
    }

    void OnEquipDevelopTips(bool state)
    {
        InvokeStateFunc(MainTipType.EquipDevelop, state);
    }

    /// <summary>
    /// True only when the bag holds at least one MilitarySkillItemIndex item and FamilyProxy lists
    /// at least one upgradable skill id.
    /// </summary>
    void CheckMilitartySkill()
    {
        bool state = false;
        bool haveItem = ItemManager.instance.GetItemNumInBag(MilitarySkillItemIndex) > 0 && FamilyProxy.mCanUpgradeSkillIds.Count > 0;
        state = haveItem;
        InvokeStateFunc(MainTipType.FamilyMilitarySkill, state);
    }

    /// <summary>
    /// False when there is no self member or its bank bonus is 0 or less.
    /// </summary>
    void CheckBankBouns()
    {
        bool state = FamilyManager.Instance.SelfMember != null && FamilyManager.Instance.SelfMember.BankBouns > 0;
        InvokeStateFunc(MainTipType.FamilyGetBankBouns, state);
    }

    /// <summary>
    /// Checks buildings only when the member holds right 21. The loop breaks at the first index
    /// whose check returns true and sets state true, so the result is true exactly when some index
    /// can upgrade. For example, if building 0 returns false and building 1 returns true, the
    /// result is true. With the right, it reads SelfFamily.BuildingLv for every setting index. It
    /// always refreshes the bank-bonus flag afterwards.
    /// </summary>
    void CheckBuildCanUpgrade()
    {
        bool state = false;
        if(FamilyHelper.CheckSelfMemberRight(21))
        {
            for(int i = 0; i < Singleton<FamilySettingMgr>.Instance.GetBuildSettingCount(); ++ i)
            {
                var canUpgrade = Singleton<FamilySettingMgr>.Instance.CheckBuildCanUpgrade(i, FamilyManager.Instance.SelfFamily.BuildingLv[i]);

                if(i == 0)
                {
                    if(canUpgrade)
                    {
                        state = canUpgrade;
                    }
                }
                else if(canUpgrade == true && FamilyManager.Instance.SelfFamily.BuildingLv[0] > FamilyManager.Instance.SelfFamily.BuildingLv[i])
                {
                    state = canUpgrade && FamilyManager.Instance.SelfFamily.BuildingLv[0] > FamilyManager.Instance.SelfFamily.BuildingLv[i];
                }

                if(canUpgrade == true)
                {
                    state = canUpgrade;
                    break;
                }
            }
        }
        InvokeStateFunc(MainTipType.FamilyBuildUpgrade, state);
        CheckBankBouns();
    }

    void OnCardTips(bool state)
    {
        InvokeStateFunc(MainTipType.PlayerCard, state);
    }

    /// <summary>
    /// The back type re-triggers the wing check and the weapon type the weapon check. Other types
    /// do nothing.
    /// </summary>
    void OnWardrobeActive(KE_WardrobeType type, uint id)
    {
        if(type == KE_WardrobeType.emWARDROBE_BACK)
        {
            Messenger.Broadcast("Key_WingRedPoint");
            return;
        }
        if(type == KE_WardrobeType.emWARDROBE_WEAPON)
        {
            Messenger.Broadcast("Key_WeaponRedPoint");
        }
    }

    /// <summary>
    /// The wing flag is true if WingManager's red point, the wardrobe back check, or the ghost red
    /// point is true.
    /// </summary>
    void OnUpdateWingRedPoint()
    {
        bool state = WardrobeSetting.canActiveAndStarUp(KE_WardrobeType.emWARDROBE_BACK);
        InvokeStateFunc(MainTipType.Wing, WingManager.Instance.CheckRedPointState() || state || WingManager.Instance.GhostRedPointState());
    }

    /// <summary>
    /// The same three-way check as the wing flag, using GodWeaponManager and the wardrobe weapon
    /// type.
    /// </summary>
    void OnUpdateWeaponRedPoint()
    {
        bool state = WardrobeSetting.canActiveAndStarUp(KE_WardrobeType.emWARDROBE_WEAPON);
        InvokeStateFunc(MainTipType.Weapon, GodWeaponManager.Instance.CheckRedPointState() || state || GodWeaponManager.Instance.GhostRedPointState());
    }

    void OnUpdateTitle(Networking.TITLE_CORE_DATA_PROTOCOL corData, PlayerTitle.KE_TITLE_SUBPROTOCOL info)
    {
        InvokeStateFunc(MainTipType.HudTitle, Player.me.mTitle.CheckTitleRedPointState());
    }

    /// <summary>
    /// The npc argument is ignored and defaults to null so item and battle-point handlers can call
    /// it bare. Before login ends, no flag is pushed.
    /// </summary>
    void OnUpdateAbTitle(Npc npc = null)
    {
        if(GameClient.Instance.IsLoginEnd)
        {
            InvokeStateFunc(MainTipType.AbTitle, AbilityTitleMgr.AbTitleCanUp());
        }
    }

    void OnBattlePointChange(int change)
    {
        OnUpdateAbTitle();
    }

    /// <summary>
    /// Skipped before login ends, so the rank tip is first computed when NotifyOnLoginOver calls
    /// this.
    /// </summary>
    void RefreshRankWealTips()
    {
        if(!GameClient.Instance.IsLoginEnd)
            return;
        bool tips = GrandceremonySettings.Instance.HasRankTips();
        InvokeStateFunc(MainTipType.RankWeal, tips);
    }

    /// <summary>
    /// Skipped before login ends. Otherwise the flag follows whether any recipe can be produced.
    /// </summary>
    void OnLifeSkill()
    {
        if(GameClient.Instance.IsLoginEnd)
            InvokeStateFunc(MainTipType.LifeSkill, LifeSkillManager.Instance.CanProduceRecipe());
    }
}
