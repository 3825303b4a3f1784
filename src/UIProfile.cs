/*
 * Shows another player's profile with a player tab and a pet tab switched through baseWindow.
 * ShowProfile is the entry point: it can hide the other UI, sets isShowing and opens this window
 * with a UIProfileData naming the player. OpenWindow subscribes to ProfileInfo messages and the
 * pet-info event, requests the pet data and hooks baseWindow's refresh and check events. Selecting
 * the player tab sends a PlayerProfile request whose reply rebuilds the page in RefreshPage.
 * CloseWindow and CloseProfile remove the subscriptions, restore hidden UI and clear the models.
 */
using UnityEngine;
using Networking;

public class UIProfile : UIBase
{
    public UIPlayerProfile _playerIntro;
    public UIProfilePetInfo _PetInfo;
    public UIBaseWindow baseWindow;

    public static bool isShowing { get; private set; }
    private string npcName;

    public override void OpenWindow(UIFont font, UIInfo info)
    {
        base.OpenWindow(font, info);
        GameMessage<ProfileInfo>.msgHandlers += OnGetProfileData;
        Messenger.AddListener("Key_GetOhterPlayerPetAllInfo", InitPetInfo);
        // Without window data the player tab opens and npcName stays null.
        eFunctionType curOpen = eFunctionType._100;
        if (info != null && info.mUIData != null)
        {
            UIProfileData data = info.mUIData as UIProfileData;
            curOpen = data.mWhichOpen;
            npcName = data.mNpcName;


            Player.me.mPets.GetOtherPlayerPetInfo(npcName);
        }

        baseWindow.RefreshEvent += InitPage;
        baseWindow.CheckEvent += IsOpen;

        if (baseWindow != null)
        {
            baseWindow.Init(curOpen, false);
        }
    }

    /// <summary>
    /// The pet reply may arrive after the user has left the pet tab, so the UI is built only if
    /// that tab is still current.
    /// </summary>
    void InitPetInfo()
    {
        if (baseWindow.curOpen == eFunctionType.Pet)
        {
            _PetInfo.InitUI();
        }
    }

    /// <summary>
    /// Refuses the pet tab, with a screen tip, while no pet data has been received.
    /// </summary>
    bool IsOpen(eFunctionType mType)
    {
        if (mType == eFunctionType.Pet && Player.me.mPets.GetOtherPlayerPetData().Count == 0)
        {
            UIManager.Instance.PushScreenTip("當前沒有上陣的同伴");
            return false;
        }

        return true;
    }

    void InitPage(eFunctionType mType)
    {
        switch (mType)
        {
            case eFunctionType.Pet:
                baseWindow.ResetModle();
                // The rotating model's parent is hidden on the pet tab and shown again on the
                // player tab.
                baseWindow.mRotateObj.transform.parent.gameObject.SetActive(false);
                if (Player.me.mPets.GetOtherPlayerPetData().Count == 0)
                {
                    Player.me.mPets.GetOtherPlayerPetInfo(npcName);
                }
                else
                {
                    _PetInfo.InitUI();
                }
                break;
            case eFunctionType._100:
                _PetInfo.ResetModle();
                baseWindow.mRotateObj.transform.parent.gameObject.SetActive(true);
                ProtocolFuns.PlayerProfile(npcName);
                break;
        }
    }


    public override void CloseWindow()
    {
        base.CloseWindow();
        CloseProfile();
        _PetInfo.ResetModle();
        GameMessage<ProfileInfo>.msgHandlers -= OnGetProfileData;
        Messenger.RemoveListener("Key_GetOhterPlayerPetAllInfo", InitPetInfo);
    }

    private void OnGetProfileData(ProfileInfo info)
    {
        // A player not on this server only adds a tip; the page is still refreshed with the data
        // received.
        if (info.bOnthisServer != 1)
        {
            UIManager.Instance.PushScreenTip("該玩家不線上");
        }
        RefreshPage(info);
    }

    private void RefreshPage(ProfileInfo info)
    {
        UIPropItemMgr.Instance.ReleaseAll(this);
        _playerIntro.RefreshPage(info);

        // 加载资源
        baseWindow.ResetModle();
        if (info.sFeature.wBackResId > 0) // 有坐骑，用特殊模型显示
        {
            baseWindow.ShowOtherModel(info,this,true,true);
        }
        else
        {
            baseWindow.ShowOtherModel(info,this, true,false);
        }

        // 右侧的模型
        AvatarMesh net = baseWindow.GetAvataMesh();
        if (net)
        {
            // 装备特效
            int skills = AwardMagicTips.GetMaxActiveSkillId(_playerIntro.EquipItems);
            // The highest active skill id from the shown equipment picks the effect. The effect
            // component is added once and reused on later refreshes.
            if (skills > 0)
            {

                // 添加特效
                UIModelAddSpecialEffect effect = net.GetComponent<UIModelAddSpecialEffect>();
                if (!effect)
                {
                    effect = net.gameObject.AddComponent<UIModelAddSpecialEffect>();
                }
                effect.PlaySpecialEffectBySkillId(skills);
            }
        }
    }

    public void CloseProfilePage()
    {
        UIManager.Instance.CloseUI(this.name, true);
    }

    private bool IsDirty()
    {
        return _playerIntro.IsDirty();
    }

    /// <summary>
    /// Remembers whether ShowProfile hid the other UI, so CloseProfile restores it once and then
    /// clears the flag.
    /// </summary>
    private static bool _hideUIMain = false;

    public static void ShowProfile(string npcName, bool hideUIMain = true, string callUIName = "")
    {
		if (hideUIMain)
		{
			UIManager.Instance.HideAllUI(hideUIMain);
		}

        isShowing = true;

        UIManager.Instance.OpenUI("UIProfile", new UIProfileData(eFunctionType._100, npcName), callUIName);


        _hideUIMain = hideUIMain;
    }

    public override void OnClickEvent(GameObject obj)
    {
        base.OnClickEvent(obj);
        string[] fieldValues = obj.name.Split('_');
        switch (fieldValues[0])
        {
            case "closeBtn":

                CloseProfilePage();

                break;
        }
    }

    public void CloseProfile()
    {
        if (_hideUIMain)
        {
            UIManager.Instance.HideAllUI(!_hideUIMain);
            _hideUIMain = false;
        }

        _playerIntro.ClosePage();
        baseWindow.ResetModle();

        isShowing = false;
    }
}
