/*
 * Window for one item-bound NPC: it shows the NPC's model, name, a dialogue line, its level with
 * any bonus, counts, and a grid of items that can be spent on it, plus three request buttons. Data
 * arrives as a HongmengAmuletTwoData in two ways: from the static UIHongMengTwoData.data when the
 * window opens, or from a Messenger broadcast while it is open. Both paths go through OnLoadUI.
 * Clicks are routed by GameObject name to HongMengCmd server script calls. Error codes broadcast
 * by UIHongMengTwoData.State become screen tips. Listeners, the countdown and the rendered model
 * are released in OnDestroy.
 */
using UnityEngine;
public class UIHongMengTwo :UIBase
{
    public RotateObj mRotateObj;
    public UIHongMengTwoItem item;
    public UISprite downItemParent;
    public UILabel npcName;
    public UILabel level;
    public UILabel levelcurr;
    public UILabel content;
    public UILabel number;
    public UIMainGeneralItem singleBtn;
    public UIMainGeneralItem doubleBtn;
    public UIMainGeneralItem linkBtn;
    public UILabel describeTxt;
    public UIGrid grid;
    public GameObject downTimeUI;

    private HongMengLocalItemNpcData hongMengLocalItemNpcData;
    private Item itemData;
    private HongmengAmuletTwoData hongmengAmuletTwoData;
    /// <summary>
    /// The listeners added here are removed in OnDestroy. InitUI blanks the labels and hides the
    /// template item before any data is shown.
    /// </summary>
    public void Awake()
    {
        InitUI();
        Messenger<HongmengAmuletTwoData>.AddListener(UIHongMengTwoData.HongmengTwoDataMeaasge, OnLoadUI);
        Messenger<int>.AddListener(UIHongMengTwoData.HongmengTwoDataErrorMeaasge, ErrorDataMessenger);
    }

    /// <summary>
    /// Maps each HongMengErrorType code to a localized screen tip. Only MaxLevel formats its
    /// message, with the fixed value 10, and a code not listed shows nothing.
    /// </summary>
    private void ErrorDataMessenger(int arg1)
    {
        switch (arg1)
        {
            case (int)HongMengErrorType.MaxLevel:
                UIScreenTips.Instance.AddScreenMsg(string.Format(StringsMgr.GetString("HongMengErrorMsg1"),10));
                break;
            case (int)HongMengErrorType.ExtinctionItem:
                UIScreenTips.Instance.AddScreenMsg(StringsMgr.GetString("HongMengErrorMsg2"));
                break;
            case (int)HongMengErrorType.ItemQuantityNotEnough:
                UIScreenTips.Instance.AddScreenMsg(StringsMgr.GetString("HongMengErrorMsg3"));
                break;
            case (int)HongMengErrorType.SingleMaximum:
                UIScreenTips.Instance.AddScreenMsg(StringsMgr.GetString("HongMengErrorMsg4"));
                break;
            case (int)HongMengErrorType.MultiplayerLimit:
                UIScreenTips.Instance.AddScreenMsg(StringsMgr.GetString("HongMengErrorMsg5"));
                break;
            case (int)HongMengErrorType.LowLevel:
                UIScreenTips.Instance.AddScreenMsg(StringsMgr.GetString("HongMengErrorMsg6"));
                break;
            case (int)HongMengErrorType.LevelRestrictions:
                UIScreenTips.Instance.AddScreenMsg(StringsMgr.GetString("HongMengErrorMsg7"));
                break;
            case (int)HongMengErrorType.NotTeam:
                UIScreenTips.Instance.AddScreenMsg(StringsMgr.GetString("HongMengErrorMsg8"));
                break;
            case (int)HongMengErrorType.NotCaptain:
                UIScreenTips.Instance.AddScreenMsg(StringsMgr.GetString("HongMengErrorMsg9"));
                break;
            case (int)HongMengErrorType.MemberAdsent:
                UIScreenTips.Instance.AddScreenMsg(StringsMgr.GetString("HongMengErrorMsg10"));
                break;
            case (int)HongMengErrorType.MemberSingle:
                UIScreenTips.Instance.AddScreenMsg(StringsMgr.GetString("HongMengErrorMsg11"));
                break;
            case (int)HongMengErrorType.TeamRestrictions:
                UIScreenTips.Instance.AddScreenMsg(StringsMgr.GetString("HongMengErrorMsg12"));
                break;
        }
    }

    public override void OpenWindow(UIFont font, UIInfo info)
    {
        base.OpenWindow(font, info);
        // Shows the cached static data. Until parsed data replaces the empty object, its items
        // list is null, and OnLoadUI leaves the window as InitUI set it.
        OnLoadUI(UIHongMengTwoData.data);
    }

    void InitUI()
    {
        item.gameObject.SetActive(false);
        downTimeUI.SetActive(false);
        npcName.text = "";
        level.text = "";
        levelcurr.text = "";
        content.text = "";
        number.text = "";
        describeTxt.text = "";
    }
    void OnLoadUI(HongmengAmuletTwoData arg1)
    {
        // Null data or a null item list changes nothing; this covers the null broadcast sent when
        // the server table is missing.
        if (arg1 == null || arg1.items == null) return;
        // The countdown starts before the rest is bound. A cd of 0 or less returns early and
        // leaves the timer UI as it was.
        ShowDownTime(arg1.cd);
        hongmengAmuletTwoData = arg1;
        for (int i = 0; i < arg1.items.Count; i++)
        {
           UIHongMengTwoItem hongMengTwoItem=null;
            // Grid children are reused by index, and a new one is cloned from the hidden template
            // only when GetChild(i) returns null. The loop below hides any extra children, so
            // going from 5 items to 3 leaves children 3 and 4 inactive.
            if (grid.GetChild(i) == null)
            {
                hongMengTwoItem = Instantiate(item, grid.transform);              
            }
            else
            {
                hongMengTwoItem = grid.GetChild(i).GetComponent<UIHongMengTwoItem>();             
            }
            hongMengTwoItem.ShowItem(arg1.items[i], this);
            hongMengTwoItem.gameObject.SetActive(true);
        }
        for (int i = arg1.items.Count; i < grid.transform.childCount; i++)
        {
            grid.GetChild(i).gameObject.SetActive(false);
        }
        // Each button name carries an index after '_', which OnClickEvent splits on to pick the
        // server call.
        singleBtn.SetBtnEnable(arg1.isSingle, "單人挑戰");
        singleBtn.name = "btn_1";
        doubleBtn.SetBtnEnable(arg1.isDouble, "組隊挑戰");
        doubleBtn.name = "btn_2";
        linkBtn.SetBtnEnable(true,"快捷組隊");
        linkBtn.name = "btn_3";
        level.text = arg1.level.ToString();
        // The indicator under level and the levelcurr label appear only when addLevel is nonzero.
        // For example, level 4 with addLevel 2 shows 4 and 6.
        var isAdd = arg1.addLevel != 0;
        level.transform.GetChild(0).gameObject.SetActive(isAdd);
        levelcurr.text = (arg1.level + arg1.addLevel).ToString();
        levelcurr.gameObject.SetActive(isAdd);
        itemData = Item.CreateItem(arg1.gdpl);
        npcName.text = itemData.info.szName.ToString();
        // NPC rows are keyed by the item index string, so LoadItemNpc must have loaded a row whose
        // ItemId equals gdpl.ToString(). speakInfo then picks one of the four loaded lines.
        hongMengLocalItemNpcData = UIHongMengTwoData.GetLocalNpcDataByItemId(arg1.gdpl.ToString());
        content.text = hongMengLocalItemNpcData.lines[arg1.speakInfo];
        number.text = string.Format(StringsMgr.GetString("HongMengMsg2"), arg1.currCount, arg1.maxCount);
   
        // A reward count of 0 shows nothing, and 3 shows '+ 3'.
        describeTxt.text = arg1.rewardCount == 0 ? "" : "+ " + arg1.rewardCount;
        grid.Reposition();
        ShowModel(hongMengLocalItemNpcData);
    }
    void ShowDownTime(int cd)
    {
        if (cd <= 0)
        {
            return;
        }
        downTimeUI.SetActive(true);
       // The fixed key registered here is the one OnDestroy removes, so no tick reaches the window
       // after it is destroyed.
       Singleton<TimeListener>.Instance.AddTimeListener(UIHongMengTwoData.HongmengTwoDownTimeKey, EndDownTime, cd, OnUpdateDownTime);
    }

    void EndDownTime()
    {
        downTimeUI.SetActive(false);
    }
    void OnUpdateDownTime(float arg0)
    {
        // The formatted time is split on ':', and its first two parts fill the localized message.
        // A leading '0' of the finished message is dropped, so '05...' becomes '5...'.
        var timeParts = UIHelper.Sec2Min24Format((uint)arg0).Split(':');
        var msg = string.Format(StringsMgr.GetString("HongMengMsg1"),timeParts[0], timeParts[1]);
        downTimeUI.transform.Find("time").GetComponent<UILabel>().text =  msg.StartsWith("0") ? msg.Substring(1):msg;

    }
    public override void OnClickEvent(GameObject obj)
    {
        // The name is split on '_'. btn_1, btn_2 and btn_3 pick the single, team and team-platform
        // requests. itemBtn_ and itemIcon_ carry the item index string set by UIHongMengTwoItem.
        string[] objNames = obj.name.Split('_');
        ItemIndex itemIndex = new ItemIndex();
        switch (objNames[0])
        {
            case "btn":
                switch (objNames[1])
                {
                    case "1":
                        Networking.RemoteProcedureCall.CallServerScript("HongMengCmd", "ApplySingle", hongmengAmuletTwoData.dwId);
                        break;
                    case "2":
                        Networking.RemoteProcedureCall.CallServerScript("HongMengCmd", "ApplyTeam", hongmengAmuletTwoData.dwId);
                        break;
                    case "3":
                        Networking.RemoteProcedureCall.CallServerScript("HongMengCmd", "ApplyTeamPlantform");
                        break;
                }
                break;
            case "itemBtn":
                ItemIndex.TryGetItemIndex(objNames[1], out itemIndex);
                // If the bag holds none of the item, the search tip is shown and no request is
                // sent. Otherwise the item string is sent with the NPC id.
                if (ItemManager.instance.GetItemNumInBag(itemIndex) <= 0)
                {
                    UIManager.Instance.ShowSearchItemTip(itemIndex);
                    return;
                }
                Debug.Log($"HongMengCmd   ApplyCultivate    {hongmengAmuletTwoData.dwId}      {objNames[1]}");
                Networking.RemoteProcedureCall.CallServerScript("HongMengCmd", "ApplyCultivate", hongmengAmuletTwoData.dwId, objNames[1]);
                break;
            case "itemIcon":
                ItemIndex.TryGetItemIndex(objNames[1], out itemIndex);
                // Clicking the icon of an item the player has does nothing; for a missing item it
                // opens the same search tip.
                if (ItemManager.instance.GetItemNumInBag(itemIndex) > 0)
                {
                    return;
                }
                UIManager.Instance.ShowSearchItemTip(itemIndex);
                break;
        }
    }
    public void OnDestroy()
    {
        ResetModle();
        Messenger<HongmengAmuletTwoData>.RemoveListener(UIHongMengTwoData.HongmengTwoDataMeaasge, OnLoadUI);
        Messenger<int>.RemoveListener(UIHongMengTwoData.HongmengTwoDataErrorMeaasge, ErrorDataMessenger);
        Singleton<TimeListener>.Instance.RemoveListener(UIHongMengTwoData.HongmengTwoDownTimeKey);
    }

    /// <summary>
    /// Keeps the model, texture and camera settings between ShowModel and ResetModle, so the next
    /// call can release them.
    /// </summary>
    private UIModelArgs uiModelArgs = new UIModelArgs();
    private void ShowModel(HongMengLocalItemNpcData npcData)
    {
        // Any earlier model is released first, because OnLoadUI and therefore ShowModel run again
        // on every data broadcast.
        ResetModle();
        // monsterResources must parse as an integer NPC template id. Its res gives both the
        // skeleton path and the mesh name, e.g. res 'abc' loads actorskeleton/abc with mesh
        // abc_Mesh.
        var npcTemplateData = NpcSetting.LoadNpcTemplateData(int.Parse(npcData.monsterResources));
        string szSkeletonResPath = npcTemplateData.res;
        string filePath = string.Format("actorskeleton/{0}", szSkeletonResPath);
        string CharacterName = string.Format("{0}_Mesh", npcTemplateData.res);
        UIHelper.ReleaseUIModel(uiModelArgs);
        AvatarMesh avatarMesh = new GameObject("avatarMesh").AddComponent<AvatarMesh>();
        avatarMesh.updateWhenOffscreen = true;
        avatarMesh.SetSkeletonPath(filePath, CharacterName, eAssetLoadQueue.Front);
      
        var texture = mRotateObj.gameObject.GetComponent<UITexture>();
        uiModelArgs.avatarMesh = avatarMesh;
        uiModelArgs.texture = texture;
        // The camera placement comes from the NPC's table row, so each NPC is framed by its own
        // CoordinatesAngle and CameraFieldOfView values.
        uiModelArgs.cameraPosition = npcData.m_cameraPos;
        uiModelArgs.cameraRotation = npcData.m_cameraRot;
        uiModelArgs.fieldOfView = npcData.m_cameraFieldOfView;
        uiModelArgs.rotateObj = mRotateObj;
        UIHelper.ShowUIModel(uiModelArgs);
    }

    public void ResetModle()
    {
        if (uiModelArgs != null)
        {
            UIHelper.ReleaseUIModel(uiModelArgs);
          
        }
    }

}
