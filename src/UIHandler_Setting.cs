/*
 * Runs the settings window. Left tab toggles switch between panels, which are numbered from 1 and
 * matched to array slots by value minus one. The system panel binds sliders to the sound manager
 * volumes and to NpcSet display limits. The personal panel writes toggle and slider states to
 * IndividualSetData and PlayerPrefs as they change. Opening hides all other UI and picks a panel
 * from UISetingInfo or from tracked data, and closing restores the UI and saves volumes and
 * display counts. Message listeners are added while enabled and removed while disabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class UISetting : UIBase {
    /// <summary>
    /// Slider positions from 0 to 1 are scaled by these limits: 0.5 × 50 gives 25.
    /// </summary>
    public static int MaxNpcNum = 50;
    public static int MaxMonsterNum = 50;

    /// <summary>
    /// Values start at 1, so value − 1 indexes mObjUIpanel and mLeftToggles. ShowRight treats
    /// indices of 6 and above as not yet available.
    /// </summary>
    public enum UIpanel {
        panel_setting = 1,
        panel_autofignt,
        panel_automedicine,
        panel_anquan,
        panel_individual,
        panel_none,
    }
    /// <summary>
    /// Panel roots in UIpanel order; Init activates only the entry at position id − 1.
    /// </summary>
    public GameObject[] mObjUIpanel;                                      //主界面

    //-------------Page 账号设置---------------------------
    public GameObject mAccountPage;

    //------------系统设置----------------
    public UILabel labNum;
    public UILabel labMonsterNum;
    public UILabel labMusic;
    public UILabel labAudio;
    public UILabel labDialoAudio;
    public UISlider MusicSlider;
    public UISlider AudioSlider;
    public UISlider DialogAudioSlider;
    public UISlider MaxNpcNumSlider;
    public UISlider MaxMonsterNumSlider;
    public UIToggle[] mToggles;
    public UIToggle[] mLeftToggles;
    /// <summary>
    /// Local copy of the GameClient quality flag. It is reloaded in InitSetting and inverted in
    /// OnCameraBloom.
    /// </summary>
    bool mbCameraBloom = true;
    public UIMainGeneralItem mCameraBloomItem;


    public List<UILabel> labels = new List<UILabel>();

    //------------个性设置-------------
    public UIToggle[] m_freeAngleToggles;
    public UIToggle[] m_displayPetToggles;
    public UIToggle[] m_displayBattleEffectToggles;
    public UISlider m_hidePlayerNameSlider;
    public UIToggle[] m_atkNearTargetToggles;
    public UIToggle[] m_battleCameraFollowToggles;
    public UILabel m_hidePlayerNameLabel;

    //---------------------------------------------------------------------------------	
    void Awake()
    {
        InitIndividualSet();
    }

    void OnEnable()
    {
        // Each listener is removed in OnDisable, so the window only receives these messages while
        // it is enabled.
        Messenger<string>.AddListener("Key_Msg_NotifyUIClosedByTips", OnNotifyUIClosedByTrack);
        //---------------------------------------------------------------------

        Messenger<bool>.AddListener("Key_BackToLogin", OnBackToLogin);
    }

    void OnDisable()
    {
        Messenger<string>.RemoveListener("Key_Msg_NotifyUIClosedByTips", OnNotifyUIClosedByTrack);
        //---------------------------------------------------------------------

        Messenger<bool>.RemoveListener("Key_BackToLogin", OnBackToLogin);
    }  
    //---------------------------------------------------------------------------------
    void OnNotifyUIClosedByTrack(string openUIName)
    {
        if (string.IsNullOrEmpty(openUIName) == false)
        {
            // Records 3 as custom data for this window. OpenWindow later reads it back and casts
            // it to UIpanel, which reopens the window on panel_automedicine.
            UIManager.Instance.PushUITrackData("UISetting", openUIName, new object[] { 3 });
        }
    }

    //---------------------------------------------------------------------------------
    public override void OpenWindow(UIFont font, UIInfo info)
    {
        base.OpenWindow(font, info);
        // Hides every other UI while settings are open; CloseWindow passes false to undo this.
        UIManager.Instance.HideAllUI(true);

        UISetingInfo data = info.mUIData as UISetingInfo;
        // Without UISetingInfo the system panel opens. Function types that SwitchPanelType does
        // not map yield panel_none.
        UIpanel panelType = UIpanel.panel_none;
        if (null == data)
        {
            panelType = UIpanel.panel_setting;
        }
        else
        {
            panelType = SwitchPanelType(data.mWhichOpen);
        }
        {
            // Tracked data is read after the UISetingInfo choice and overrides it whenever it
            // holds an int.
            object[] objs = UIManager.Instance.PopUITrackCustomData("UISetting");
            if (null != objs && 0 < objs.Length && objs[0] is int)
            {
                panelType = (UIpanel)objs[0];
            }
        }
        Init(panelType);
        // Turning the matching left toggle on and calling the handler directly keeps the tab
        // highlight in step with the shown panel. The handler re-runs Init through ShowRight.
        mLeftToggles[(int)panelType - 1].value = true;
        this.OnLeftBtnToggle(mLeftToggles[(int)panelType - 1]);
    }

    UIpanel SwitchPanelType(eFunctionType rFunctionType)
    {
        switch (rFunctionType)
        {
            case eFunctionType.Set:
                return UIpanel.panel_setting;
            case eFunctionType.Auto:
                return UIpanel.panel_autofignt;
            case eFunctionType.Medicine:
                return UIpanel.panel_automedicine;
            case eFunctionType.Safe:
                return UIpanel.panel_anquan;
            default:
                return UIpanel.panel_none;
        }
    }

    void Init(UIpanel id)
    {
        // Exactly the slot whose position plus one equals id is activated, and all others are
        // hidden.
        for (int i = 0; i < mObjUIpanel.Length; i++)
        {
            if ((int)id == i + 1)
            {
                mObjUIpanel[i].SetActive(true);
            }
            else
            {
                mObjUIpanel[i].SetActive(false);
            }
        }
        // Slider values are refreshed from the managers only when the system panel is shown.
        if (id == UIpanel.panel_setting)
        {
            InitSetting();
        }
        Messenger<string>.Broadcast("TrackDebug", id.ToString());
    }

    void InitSetting()
    {
        MusicSlider.value = ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().MusicVolume;
        AudioSlider.value = ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().AudioVolume;
        DialogAudioSlider.value = ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().DialogAudioVolume;
        // Stored counts are divided by the limits to place the sliders: 30 NPCs out of 50 gives
        // 0.6.
        MaxNpcNumSlider.value = (float)NpcSet.instance.maxNpcDisplayCount / UISetting.MaxNpcNum;
        MaxMonsterNumSlider.value = (float)NpcSet.instance.maxMonsterDisPlayCount / UISetting.MaxMonsterNum;
        mbCameraBloom = GameClient.Instance.GetQuality();
        mCameraBloomItem.mExtSpr.gameObject.SetActive(mbCameraBloom);
    }

    void InitIndividualSet()
    {
        // A stored 0 turns on the first toggle of the pair, and any other value turns on the
        // second. The three toggle pairs below follow the same rule.
        if (IndividualSetData.Instance.m_freeAngleState == 0)
        {
            m_freeAngleToggles[0].value = true;
        }
        else
        {
            m_freeAngleToggles[1].value = true;
        }

        if (IndividualSetData.Instance.m_displayPetState == 0)
        {
            m_displayPetToggles[0].value = true;
        }
        else
        {
            m_displayPetToggles[1].value = true;
        }

        if (IndividualSetData.Instance.m_displayBattleEffectState == 0)
        {
            m_displayBattleEffectToggles[0].value = true;
        }
        else
        {
            m_displayBattleEffectToggles[1].value = true;
        }

        // The hide-name slider is set to an end point, 0 or 1, with a matching label.
        if (IndividualSetData.Instance.m_hidePlayerNameState == 0)
        {
            m_hidePlayerNameSlider.value = 0.0f;
            m_hidePlayerNameLabel.text = "關";
        }
        else
        {
            m_hidePlayerNameSlider.value = 1.0f;
            m_hidePlayerNameLabel.text = "開";
        }

        // This state is forced to 0 on wake, whatever was stored, and its toggles are not set.
        IndividualSetData.Instance.m_atkNearTargetState = 0;

        if (IndividualSetData.Instance.m_battleCameraFollowState == 0)
        {
            m_battleCameraFollowToggles[0].value = true;
        }
        else
        {
            m_battleCameraFollowToggles[1].value = true;
        }
    }
	
	/// <summary>
	/// Music and effect volumes and both display counts are saved to PlayerPrefs only here. Dialog
	/// volume and personal settings are saved by their own handlers instead.
	/// </summary>
	public override void CloseWindow()
	{
		base.CloseWindow();
		UIManager.Instance.HideAllUI(false);
        PlayerPrefs.SetFloat("OnSetBGMVulume", ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().MusicVolume);
        PlayerPrefs.SetFloat("OnSetAudioVulume", ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().AudioVolume);
        PlayerPrefs.SetInt("OnSetRoleNum", NpcSet.instance.maxNpcDisplayCount);
        PlayerPrefs.SetInt("OnSetMonsterNum", NpcSet.instance.maxMonsterDisPlayCount);     
	}

    public void OnSetBGMVulume(float value)
    {
        // The slider value becomes a rounded percentage: 0.456 shows "46%". Values under 0.005
        // round to 0 and clear the label, but the raw value is still applied as the volume.
        int vlue = Mathf.RoundToInt(value * 100);       
        if (0 == vlue)
        {
            labMusic.text = "";
        }
        else
        {
            labMusic.text = vlue + "%";
        }

        ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().MusicVolume = value;        
    }

    public void OnSetAudioVulume(float value)
    {
        int vlue = Mathf.RoundToInt(value * 100);      
        if (0 == vlue)
        {
            labAudio.text = "";
        }
        else
        {
            labAudio.text = vlue + "%";
        }

        ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().AudioVolume = value;
    }

    public void OnSetRoleNum(float value)
    {
        // The slider fraction is multiplied by MaxNpcNum and converted with UIHelper.floatToInt;
        // the label shows the stored result.
        NpcSet.instance.maxNpcDisplayCount = UIHelper.floatToInt(value * UISetting.MaxNpcNum);
        labNum.text = NpcSet.instance.maxNpcDisplayCount + "人";
    }

    public void OnSetMonsterNum(float value)
    {
        NpcSet.instance.maxMonsterDisPlayCount = UIHelper.floatToInt(value * UISetting.MaxNpcNum);
        labMonsterNum.text = NpcSet.instance.maxMonsterDisPlayCount + "個";
    }

    public void OnLeftBtnToggle(UIToggle mToggle)
    {
        // Toggle names must carry a number after the first '_', for example "Tab_2", which opens
        // panel_autofignt. int.Parse throws if that part is missing or not a number.
        string[] strs = mToggle.gameObject.name.Split('_');
        int index = int.Parse(strs[1]);
        // Toggles that are switched off are ignored, so only the newly selected tab opens a panel.
        if (false == mToggle.value)
            return;       
		ShowRight(index);
    }

    /// <summary>
    /// 隐藏玩家功能有误 暂时屏蔽
    /// </summary>
    /// <param name="mToggle"></param>
	public void HideNPC(UIToggle mToggle)
	{
	    if (true == mToggle.value)
	    {
            string[] strs = mToggle.name.Split('_');

            int index = int.Parse(strs[1]);
	    }
       
	}


    void ShowRight(int index)
    {
        // Indices 1 to 5 open the matching panel. Higher indices leave the current panel and only
        // show a "not yet open" tip.
        if (index < 6)
        {
            Init((UIpanel)index);
        }
        else
        {
            UIManager.Instance.PushScreenTip("暫未開放！");
        }
	}
	
    public void OnCameraBloom(UIMainGeneralItem item)
	{
        // The passed item is not used; the state lives in mbCameraBloom and is pushed to
        // GameClient at once.
        mbCameraBloom = !mbCameraBloom;
        mCameraBloomItem.mExtSpr.gameObject.SetActive(mbCameraBloom);
        GameClient.Instance.SetQuality(mbCameraBloom);
    }

    public void OnSceneToggle(UIToggle mToggle)
    {
        bool sceneGray = mToggle.value;
    }

    public override void OnClickEvent(GameObject obj)
    {
        // Buttons are dispatched on the name prefix before '_'. The listed tuning buttons all
        // share the same "not yet open" tip.
        string[] strs = obj.name.Split('_');
        switch (strs[0])
        {
            case "Close":
                UIManager.Instance.CloseUI(base.name, true);
                break;
            case "NoticeBtn":
            case "quickAdd":
            case "quickDel":
            case "quickrefreshAdd":
            case "quickrefreshDel":
            case "normalrefreshAdd":
            case "normalrefreshDel":
            case "normalAdd":
            case "normalDel":
            case "slowrefreshAdd":
            case "slowrefreshDel":
            case "slowAdd":
            case "slowDel":
            case "normalwaitAdd":
            case "normalwaitDel":
            case "slowwaitAdd":
            case "slowwaiitDel":
                UIManager.Instance.PushScreenTip("暫未開放！");
                break;
            case "accountBtn":
                mAccountPage.gameObject.SetActive(true);
                break;
            case "changeSeverBtn":
                // The message box uses the key "Key_BackToLogin", which OnEnable subscribes
                // OnBackToLogin to.
                UIManager.Instance.ShowMessageBox2("確認返回登入介面?\n確認後將退出遊戲", "Key_BackToLogin");
                break;
        }
    }
    public void Update()
    {
    }

    void OnBackToLogin(bool ok)
    {
        // Only a confirming answer returns to server selection; a cancel does nothing.
        if (ok)
        {
            GameClient.Instance.BackToSelectServer();
        }
    }


    public void OnSetDialogAudioVulume(float value)
    {
        // Same percentage display as the other volume sliders. Unlike them, dialog volume is saved
        // to PlayerPrefs on every change.
        int vlue = Mathf.RoundToInt(value * 100);
        if (0 == vlue)
        {
            labDialoAudio.text = "";
        }
        else
        {
            labDialoAudio.text = vlue + "%";
        }

        ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().DialogAudioVolume = value;
        PlayerPrefs.SetFloat("OnSetDialogAudioVulume", ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().DialogAudioVolume);
    }

    public void OnFreeAngleToggle(UIToggle mToggle)
    {
        // Only the toggle being switched on acts. A toggle named exactly "No" means state 0, and
        // any other name means 1.
        if (true == mToggle.value)
        {
            string objName = mToggle.gameObject.name;
            int state = 1;
            if (true == objName.Equals("No"))
            {
                state = 0;
            }

            IndividualSetData.Instance.m_freeAngleState = state;
            // State 0 locks the camera and state 1 unlocks it; the value is saved under
            // "LockMapCamera".
            PlayerView.GetLocal().LockCamre(0 < state ? false : true);
            PlayerPrefs.SetInt("LockMapCamera", state);
        }
    }

    public void OnDisplayPetToggle(UIToggle mToggle)
    {
        if (true == mToggle.value)
        {
            string objName = mToggle.gameObject.name;
            int state = 1;
            if (true == objName.Equals("No"))
            {
                state = 0;
            }

            IndividualSetData.Instance.m_displayPetState = state;
            // Pet models are re-evaluated at once so that the new state takes effect without
            // waiting.
            NpcSet.instance.OptimizePetModelByDistance();
            PlayerPrefs.SetInt("DisplayPetState", state);
        }
    }

    public void OnDisplayBattleEffectToggle(UIToggle mToggle)
    {
        if (true == mToggle.value)
        {
            string objName = mToggle.gameObject.name;
            int state = 1;
            if (true == objName.Equals("No"))
            {
                state = 0;
            }

            IndividualSetData.Instance.m_displayBattleEffectState = state;

            PlayerPrefs.SetInt("DisplayBattleEffectState", state);
        }
    }

    public void OnHidePlayerNameSlider(float value)
    {
        // The slider snaps to 0 or 1 around 0.5: a value of 0.6 snaps to 1 and hides player names,
        // while 0.5 snaps to 0 and shows them.
        if (value <= 0.5f)
        {
            m_hidePlayerNameSlider.value = 0.0f;
            m_hidePlayerNameLabel.text = "關";
        }
        else
        {
            m_hidePlayerNameSlider.value = 1.0f;
            m_hidePlayerNameLabel.text = "開";
        }

        if (value <= 0.5f)
        {
            IndividualSetData.Instance.m_hidePlayerNameState = 0;
            PlayerPrefs.SetInt("HidePlayerNameState", 0);
            // ActorTitleShowMgr may not exist yet, so the stored state is updated even when no
            // names can be changed now.
            if (null != ActorTitleShowMgr.Instance)
            {
                ActorTitleShowMgr.Instance.HidePlayerName(false);
            }
        }
        else
        {
            IndividualSetData.Instance.m_hidePlayerNameState = 1;
            PlayerPrefs.SetInt("HidePlayerNameState", 1);
            if (null != ActorTitleShowMgr.Instance)
            {
                ActorTitleShowMgr.Instance.HidePlayerName(true);
            }
        }
    }

    public void OnAtkNearTargetToggle(UIToggle mToggle)
    {
    }

    public void OnBattleCameraFollowToggle(UIToggle mToggle)
    {
        if (true == mToggle.value)
        {
            string objName = mToggle.gameObject.name;
            int state = 1;
            if (true == objName.Equals("No"))
            {
                state = 0;
            }

            // Stored and saved only; the setting is applied by whatever reads IndividualSetData.
            IndividualSetData.Instance.m_battleCameraFollowState = state;

            PlayerPrefs.SetInt("BattleCameraFollowState", state);
        }
    }

}

/// <summary>
/// Carries which function tab the settings window should open on. The default, Set, maps to the
/// system panel.
/// </summary>
public class UISetingInfo : UIData
{
    public eFunctionType mWhichOpen = eFunctionType.Set;

    public UISetingInfo(eFunctionType open = eFunctionType.Set)
    {
        mWhichOpen = open;
    }
}
