/*
 * Settings window with three pages: auto-fight skill choice, a nearest page, and auto-medicine
 * choice. OnClickPaging opens the page named by the toggled PagingButton_N. OnClickEvent routes
 * clicks by object name: "item_N" shows tips, "UIToggle_N" picks medicine N, and "Slider" sets the
 * HP threshold. Medicine rows are cloned from the grid's first child, one per AutoMedicineData
 * entry. Row i is assumed to show medicine id i, and FixedUpdate keeps their counts and cooldowns
 * current. Choices are kept through the static AutoFight and AutoMedicine save calls.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 自动战斗和自动喝药
/// </summary>
public class UIAutoFight : UIBase
{
    /// <summary>
    /// Slots 0 and 5 show the normal attack icon. Slots 1 to 9 otherwise show shortcut slot i+1.
    /// </summary>
    public UIMainGeneralItem[] mSkillObjs;
    public UIToggle[] mPagingButtonList;
    public GameObject AutoFightUI;
    public GameObject AutoNearestUI;
    public GameObject AutoMedicineUI;
    public UIToggle mNearesButton;
    public UIToggle mAutoResurgence;
    public UIGrid mGrid;
    public UIDragScrollView mScrollView;
    public GameObject mAutoMedicineItem;
    public UIButton mAutoMedicineButtom;
    public UISlider mHpNumUISlider;
    /// <summary>
    /// Holds one Item per medicine row in row order, with the selected-medicine item appended after
    /// them. "item_N" clicks index into it.
    /// </summary>
    private List<Item> mNearesItemList = new List<Item>();
    /// <summary>
    /// Last medicine choice that passed the level check. Used to put the toggles back when a pick
    /// is refused. Starts at 0.
    /// </summary>
    int mLastAutoMedicineid;
    void Start()
    {
        // The stored threshold is a percentage, so 30 shows as a slider value of 0.3.
        mHpNumUISlider.value = AutoMedicine.GetMedicineNum() / 100f;
    }
    public override void OpenWindow(UIFont font, UIInfo info)
    {
        base.OpenWindow(font, info);
    }
    public override void OnClickEvent(GameObject obj)
    {
        // For example, "UIToggle_3" splits into "UIToggle" and "3".
        string[] strName = obj.name.Split('_');
        if (strName.Length == 2 && strName[0].Equals("item"))
        {
            UIManager.Instance.ShowTips(mNearesItemList[int.Parse(strName[1])]);
        }
        else if(strName.Length == 2 && strName[0].Equals("UIToggle"))
        {
            int id = int.Parse(strName[1]);
            ItemIndex idx = new ItemIndex();
            AutoMedicineData data = AutoMedicineDataMgr.Get(id);
            if (data == null)
                return;//异常
            idx.nGenre = data.nGenre;
            idx.nDetailType = data.nDetailType;
            idx.nParticular = data.nParticular;
            idx.nLevel = data.nLevel;
            Item item = ItemSetting.CreateItem(idx);
            if (item == null)
                return;
            ItemSetting.BASICPROP_OTHER prop = item.info as ItemSetting.BASICPROP_OTHER;
            // A pick is refused when the item has a level requirement of 0 or more that the player
            // does not meet. For example, with requirement 40 at level 30 the toggles go back to
            // mLastAutoMedicineid and nothing is saved.
            if(prop!=null && prop.nReqLevel >= 0 && Player.me.GetNpc().level< prop.nReqLevel)
            {
                id = mLastAutoMedicineid;
                for (int i = 0; i < AutoMedicineDataMgr.AutoMedicineDataLen(); i++)
                {

                    // Child 2 of each grid row is its toggle.
                    UIToggle toggle = mGrid.GetChild(i).GetChild(2).GetComponent<UIToggle>();
                    if (i == id)
                    {
                        toggle.value = true;
                    }
                    else
                    {
                        toggle.value = false;
                    }
                }
                return;
            }
                // Radio-style: only the toggle at index id stays on.
                for (int i = 0; i < AutoMedicineDataMgr.AutoMedicineDataLen(); i++)
            {
                
                UIToggle toggle = mGrid.GetChild(i).GetChild(2).GetComponent<UIToggle>();
                if(i == id)
                {
                    toggle.value = true;
                }
                else
                {
                    toggle.value = false;
                }
            }
            // The separate selected-medicine slot, made in InitAutoMedicineButton, is refreshed
            // with the new item and bag count.
            if (mAutoMedicineItem.transform.childCount == 1)
            {
                GameObject itemobj = mAutoMedicineItem.transform.GetChild(0).gameObject;
                itemobj.name = string.Format("item_{0}", id);
                UIPropItem uiItem = itemobj.transform.GetComponent<UIPropItem>();
                
                item.count = (ushort)ItemManager.instance.GetItemNumInBag(idx);
                uiItem.Init(item, 0, (uint)UIPropItem.CountViewStyle.Common);
                uiItem.FastSetClickDefault();
                itemobj.transform.GetChild(3).transform.localPosition = new Vector3(120, 12);
            }
            // The new choice is remembered only after it passed the level check, then stored and
            // saved.
            mLastAutoMedicineid = id;
            AutoMedicine.SetMedicineId(id);
            AutoMedicine.SaveAutoMedicine();
        }
        else if (strName.Length == 1 && strName[0].Equals("Slider"))
        {
            // Slider 0..1 becomes a percent and the int cast truncates it, so 0.456 is stored as
            // 45.
            float hp = obj.GetComponent<UISlider>().value * 100;
            AutoMedicine.SetMedicineNum((int)hp);
            AutoMedicine.SaveAutoMedicine();
        }
    }

    private void FixedUpdate()
    {
        // More than one grid child means InitAutoMedicineButton has already cloned the rows, so
        // the refresh is skipped until then.
        if (gameObject.transform.gameObject.active && mGrid.transform.childCount > 1)
            UpDataAutoMedicineItemNum();
    }

    public void UpDataAutoMedicineItemNum()
    {
        for (int i = 0; i < AutoMedicineDataMgr.AutoMedicineDataLen(); i++)
        {
            // Child 6 of each row is its prop item view.
            GameObject itemobj = mGrid.transform.GetChild(i).GetChild(6).gameObject;
            UIPropItem uiItem = itemobj.transform.GetComponent<UIPropItem>();
            ItemIndex idx = new ItemIndex();
            idx.nGenre = AutoMedicineDataMgr.Get(i).nGenre;
            idx.nDetailType = AutoMedicineDataMgr.Get(i).nDetailType;
            idx.nParticular = AutoMedicineDataMgr.Get(i).nParticular;
            idx.nLevel = AutoMedicineDataMgr.Get(i).nLevel;
        
            Item item = ItemManager.instance.GetItemByIndex(idx,ITEM_ROOM.MAINBAG);
            // A medicine missing from the main bag shows count 0 with no cooldown overlay.
            if (item == null)
            {
                uiItem.mCDSpr.gameObject.SetActive(false);
                uiItem.mNumLabel.text = "0";
                continue;
            }
            ItemSetting.BASICPROP_OTHER prop = item.info as ItemSetting.BASICPROP_OTHER;
            // The cooldown overlay and count label change only while the item's time-based
            // cooldown is running. Fill is current over total cooldown time.
            if (prop != null && item.timeOutType == (int)item_timeout_type.Time_CD && item.CurCDTime > 0)
            {
                uiItem.mCDSpr.gameObject.SetActive(true);
                uiItem.mCDSpr.fillAmount = item.CurCDTime / item.TotalCDTime;
            uiItem.mNumLabel.text = ItemManager.instance.GetItemNumInBag(idx).ToString();
            }  
        }
        // The selected-medicine slot gets the same refresh for the stored id. Its missing-item
        // branch returns, which is safe here only because it is the last step.
        if (mAutoMedicineItem.transform.childCount == 1)
        {
            GameObject itemobj = mAutoMedicineItem.transform.GetChild(0).gameObject;
            int id = AutoMedicine.GetMedicineId();
            UIPropItem uiItem = itemobj.transform.GetComponent<UIPropItem>();
            ItemIndex idx = new ItemIndex();
          
            idx.nGenre = AutoMedicineDataMgr.Get(id).nGenre;
            idx.nDetailType = AutoMedicineDataMgr.Get(id).nDetailType;
            idx.nParticular = AutoMedicineDataMgr.Get(id).nParticular;
            idx.nLevel = AutoMedicineDataMgr.Get(id).nLevel;
          
            Item item = ItemManager.instance.GetItemByIndex(idx, ITEM_ROOM.MAINBAG);
            if (item == null)
            {
                uiItem.mCDSpr.gameObject.SetActive(false);
                uiItem.mNumLabel.text = "0";
                return;
            }
            ItemSetting.BASICPROP_OTHER prop = item.info as ItemSetting.BASICPROP_OTHER;
            if (prop != null && item.timeOutType == (int)item_timeout_type.Time_CD && item.CurCDTime > 0)
            {
                uiItem.mCDSpr.gameObject.SetActive(true);
                uiItem.mCDSpr.fillAmount = item.CurCDTime / item.TotalCDTime;
                uiItem.mNumLabel.text = ItemManager.instance.GetItemNumInBag(idx).ToString();
            }
        }
    }

    //初始化表设置界面
    public void InitPagingButton()
    {
        // Shows only the nearest page.
        AutoFightUI.SetActive(false);
        AutoMedicineUI.SetActive(false);
        AutoNearestUI.SetActive(true);

    }


    //初始药剂设置界面
    public void InitAutoMedicineButton()
    {

        AutoFightUI.SetActive(false);
        AutoMedicineUI.SetActive(true);
        AutoNearestUI.SetActive(false);
        mNearesItemList.Clear();
        int i =0;
        // Child 0 is the sliding knob and child 3 the sprite whose width shows the off state.
        // Their end values are set first and the tween then plays toward the same end: off is x 40
        // and width 114, on is x -40 and width 0.
        Transform openFlags = mAutoMedicineButtom.transform.GetChild(0);
        Transform closeFlags = mAutoMedicineButtom.transform.GetChild(3);
        if (openFlags == null || closeFlags == null)
            return;
        if(!AutoMedicine.GetAutoMedicine())
        {
            openFlags.transform.localPosition = new Vector3(40, 0f);   
             openFlags.GetComponent<TweenPosition>().PlayReverse();

             closeFlags.GetComponent<UISprite>().width = 114;
            closeFlags.GetComponent<TweenWidth>().PlayReverse();
        }
        else
        {
            openFlags.transform.localPosition = new Vector3(-40, 0f);
             openFlags.GetComponent<TweenPosition>().PlayForward();

             closeFlags.GetComponent<UISprite>().width = 0;
            closeFlags.GetComponent<TweenWidth>().PlayForward();
        }

        // Rows are built only once, while the grid holds just its template.
        if(mGrid.transform.childCount <= 1)
        {
            for(i = 0; i < AutoMedicineDataMgr.AutoMedicineDataLen(); i++)
            {
                GameObject itemobj = null;
                if (i == 0)
                {
                    // The prop item goes into the template first, so every clone below inherits
                    // one as child 6.
                    itemobj = mGrid.transform.GetChild(0).gameObject;
                    UIPropItem uiItem = UIPropItemMgr.Instance.GetPropItem(this,
                        itemobj.transform,
                        Vector3.zero,"","NGUI",true);
                    uiItem.FastSetClickDefault();
                }
                else
                {
                    itemobj = GameObject.Instantiate(mGrid.transform.GetChild(0).gameObject);
                    itemobj.transform.parent = mGrid.transform;
                }
                itemobj.name = string.Format("itemobj_{0}", i);
                itemobj.transform.localScale = Vector3.one;
                itemobj.transform.localPosition = Vector3.zero;
                mGrid.Reposition();
            }
        }
        // The selected slot is created once. i holds what the row loop left: the entry count if
        // rows were just built, otherwise 0.
        if (mAutoMedicineItem.transform.childCount == 0)
        {
            UIPropItem uiItem = UIPropItemMgr.Instance.GetPropItem(this,
            mAutoMedicineItem.transform,
                Vector3.zero,"","NGUI",true);
            uiItem.FastSetClickDefault();
            mAutoMedicineItem.name = string.Format("itemobj_{0}", i + 1);
        }


        // Row children used here: 1 is the level requirement label, 2 the toggle, 3 the intro
        // label, 5 the lock overlay and 6 the prop item.
        for (i = 0; i < AutoMedicineDataMgr.AutoMedicineDataLen(); i++)
        {
            Transform transitem = mGrid.GetChild(i);
            Transform choosesprite = transitem.GetChild(1);
            Transform togglesprite = transitem.GetChild(2);
            // Drags that start on the toggle still scroll the list.
            togglesprite.GetComponent<UIButton>().dragTarget = mScrollView.gameObject;
            GameObject itemobj = transitem.GetChild(6).gameObject;
            Transform cd = itemobj.transform.GetChild(3);
            Vector3 tempitemobjlos = itemobj.transform.localPosition;
            tempitemobjlos.x = -82f;
            tempitemobjlos.y = -28f;
            itemobj.transform.localPosition = tempitemobjlos;
            // This name makes a click open tips for mNearesItemList[i], the item added in this
            // same pass.
            itemobj.name = string.Format("item_{0}", i);
            UIPropItem uiItem = itemobj.transform.GetComponent<UIPropItem>();
            ItemIndex idx = new ItemIndex();
            idx.nGenre = AutoMedicineDataMgr.Get(i).nGenre;
            idx.nDetailType = AutoMedicineDataMgr.Get(i).nDetailType;
            idx.nParticular = AutoMedicineDataMgr.Get(i).nParticular;
            idx.nLevel = AutoMedicineDataMgr.Get(i).nLevel;
            Item item = ItemSetting.CreateItem(idx);

            item.count = (ushort)ItemManager.instance.GetItemNumInBag(idx);
            mNearesItemList.Add(item);
            transitem.GetChild(3).GetComponent<UILabel>().text = item.info.szIntro;
            // Normal quality is shown as black in the quality-colour count style.
            if(item.info.mPropQuality == PropQuality.Normal)
            {
                item.info.mPropQuality = PropQuality.black;
            }
            uiItem.Init(item, 0, (uint)UIPropItem.CountViewStyle.QualityColor);
            uiItem.FastSetClickDefault();
            cd.transform.localPosition = new Vector3(108,15);
            cd.GetChild(1).GetComponent<UILabel>().fontSize = 22;
            cd.GetChild(1).GetComponent<UILabel>().effectStyle = UILabel.Effect.None;

            ItemSetting.BASICPROP_OTHER prop = item.info as ItemSetting.BASICPROP_OTHER;
            if (prop != null &&  prop.nReqLevel >= 0)
            {
                choosesprite.gameObject.SetActive(true);
                // Green if the player meets the level, red otherwise, and "[-]" closes the colour.
                // At level 30 with requirement 40 the text is "[ff0000]需要等級：40[-]".
                choosesprite.GetComponent<UILabel>().text = string.Format("{0}需要等級：{1}[-]",Player.me.GetNpc().level >= prop.nReqLevel?"[00ff00]":"[ff0000]",prop.nReqLevel);
                if (Player.me.GetNpc().level >= prop.nReqLevel)
                {
                    transitem.GetChild(5).gameObject.SetActive(false);
                }
                else
                {
                    transitem.GetChild(5).gameObject.SetActive(true);
                }
            }
            else
            {
                choosesprite.gameObject.SetActive(false);
            }
           
            // Turns on only the toggle of the stored medicine id.
            if (i == AutoMedicine.GetMedicineId())
            {
                togglesprite.GetComponent<UIToggle>().value = true;
            }
            else
            {
                togglesprite.GetComponent<UIToggle>().value = false;
            }

            togglesprite.name = string.Format("UIToggle_{0}", i);

            // Sets the collider depth to 5 while keeping its width and height.
            Vector3 size = togglesprite.GetComponent<BoxCollider>().size;
            size.z = 5;
            togglesprite.GetComponent<BoxCollider>().size = size;
        }
        // The selected slot shows the stored medicine with a larger cooldown offset and with its
        // children 6 and 7 hidden.
        if (mAutoMedicineItem.transform.childCount == 1)
        {
            GameObject itemobj = mAutoMedicineItem.transform.GetChild(0).gameObject;
            Transform cd = itemobj.transform.GetChild(3);
            
            int id = AutoMedicine.GetMedicineId();
     
            
            itemobj.name = string.Format("item_{0}", id);
            UIPropItem uiItem = itemobj.transform.GetComponent<UIPropItem>();
            ItemIndex idx = new ItemIndex();
          
            idx.nGenre = AutoMedicineDataMgr.Get(id).nGenre;
            idx.nDetailType = AutoMedicineDataMgr.Get(id).nDetailType;
            idx.nParticular = AutoMedicineDataMgr.Get(id).nParticular;
            idx.nLevel = AutoMedicineDataMgr.Get(id).nLevel;
          
            Item item = ItemSetting.CreateItem(idx);

            item.count = (ushort)ItemManager.instance.GetItemNumInBag(idx);
            // Appended after all rows, so it sits at the index equal to the entry count.
            mNearesItemList.Add(item);
            if (item.info.mPropQuality == PropQuality.Normal)
            {
                item.info.mPropQuality = PropQuality.black;
            }
            uiItem.Init(item, 0, (uint)UIPropItem.CountViewStyle.QualityColor);
            uiItem.FastSetClickDefault();
            cd.transform.localPosition = new Vector3(120, 12);
            cd.GetChild(1).GetComponent<UILabel>().fontSize = 22;
            cd.GetChild(1).GetComponent<UILabel>().effectStyle = UILabel.Effect.None;

            itemobj.transform.GetChild(6).gameObject.SetActive(false);
            itemobj.transform.GetChild(7).gameObject.SetActive(false);
        }

    }

    //初始化自动打斗设置界面
    public void InitUIAutoFight()
    {
        AutoFightUI.SetActive(true);
        AutoNearestUI.SetActive(false);
        AutoMedicineUI.SetActive(false);
        // Page toggles are loaded from the saved auto-fight settings.
        mNearesButton.value = AutoFight.GetNeares();
        mAutoResurgence.value = AutoFight.GetAutoResurgence();
           Npc mainNpc = GameClient.Instance.mainPlayerNpc;

          List<int> skillidlist = FactionSetting.Instance.GetRouteSkill(mainNpc.factionId, 1);//获取门派赠送技能列表

        UIMainGeneralItem tempitem = null;
        // The first normal skill fills slots 0 and 5 at level 1.
        if(Player.me.normalSkills.Count>0)
        {
            FightSkill skill = FightSkillManager.instance.GetSkill(Player.me.normalSkills[0], 1);
            if (skill != null)
            {
                tempitem = mSkillObjs[0];
                DynamicAtlasMgr.Instance.SetUISprite(tempitem.mIcon, skill.GetSkillIcon());
                tempitem = mSkillObjs[5];
                DynamicAtlasMgr.Instance.SetUISprite(tempitem.mIcon, skill.GetSkillIcon());
            }
        }
        // Loop index i maps to shortcut slot i+1. Index 5 is reserved for the normal skill, so a
        // skill in slot 6 is skipped, as one in slot 1 is.
        for(int i=1;i<10;i++)
        {

            int skillid = FightSkillShortCut.Instance.GetSkillIdBySlot(i + 1);
            FightSkill skill = FightSkillManager.instance.GetSkill(skillid, 1);
            if (skill != null)
            {
                if (i == 5)
                {
                    continue;
                }
                tempitem = mSkillObjs[i];
                UIToggle toggle = tempitem.transform.GetChild(1).GetComponent<UIToggle>();

                // A slot without a toggle ends the whole fill, leaving later slots unchanged.
                if (toggle == null)
                    return;
                if(Player.me.GetNpc().skillList.HasLearnSkill(skillid))
                {
                    DynamicAtlasMgr.Instance.SetUISprite(tempitem.mIcon, skill.GetSkillIcon());
                    // Saved choices are put on the toggles only while AutoFight's list is shorter
                    // than mSkillObjs. Otherwise toggles keep their current values.
                    if (AutoFight.GetSkillListLen() < mSkillObjs.Length)
                    {
                        if (AutoFight.GetSkillList(i) == 1)
                        {
                            toggle.value = true;
                        }
                        else
                        {
                            toggle.value = false;
                        }
                    }
                    tempitem.gameObject.SetActive(true);
                }
                else
                {
                    tempitem.gameObject.SetActive(false);
                    toggle.value = false;
                    // An unlearned skill is cleared in AutoFight's list. That change is written
                    // only when OnClickSkillSave calls SaveSkillList.
                    AutoFight.SetSkillList(i,0);
               
                }
            }
        }



    }

    //保存自动打斗设置
    public void OnClickSkillSave()
    {
        UIMainGeneralItem tempitem = null;
        // Every slot from 1 is saved, slot 5 included. Slots with no second child are skipped, and
        // a missing toggle ends the save before anything is written.
        for (int i = 1; i < mSkillObjs.Length; i++)
        {
            tempitem = mSkillObjs[i];
            if (tempitem.transform.childCount > 1)
            {
                UIToggle toggle = tempitem.transform.GetChild(1).GetComponent<UIToggle>();
                if (toggle == null)
                    return;
                if (toggle.value)
                {
                    AutoFight.SetSkillList(i,1);
                }
                else
                {
                    AutoFight.SetSkillList(i, 0);
                }
            }

        }
        AutoFight.SaveSkillList();
        AutoFight.SetNeares(mNearesButton.value);
        AutoFight.SaveNeares();
        AutoFight.SetAutoResurgence(mAutoResurgence.value);
        AutoFight.SaveAutoResurgence();
    }


    //开启、关闭自动吃药
    public void OnClickAutoMedicineBtnSave(GameObject obj)
    {
        TweenPosition openFlags = mAutoMedicineButtom.transform.GetChild(0).GetComponent<TweenPosition>();
        TweenWidth closeFlags = mAutoMedicineButtom.transform.GetChild(3).GetComponent<TweenWidth>();
        if (openFlags == null || closeFlags == null)
            return;
        // The tween direction is chosen from the state read before SetAutoMedicine. Forward
        // matches the "on" look that InitAutoMedicineButton uses, so turning on plays forward.
        if (!AutoMedicine.GetAutoMedicine())
        {
            openFlags.PlayForward();
            closeFlags.PlayForward();
        }
        else
        {
            openFlags.PlayReverse();
            closeFlags.PlayReverse();
        }
        AutoMedicine.SetAutoMedicine();
        AutoMedicine.SaveAutoMedicine();

    }

    public void OnClickPaging(GameObject obj)
    {
        string[] strName = obj.name.Split('_');
        // Only the toggle turning on opens a page, so the deselect event of the previous tab does
        // nothing. PagingButton_0 opens fight, 1 nearest and 2 medicine.
        if (obj.GetComponent<UIToggle>().value && strName[0].Equals("PagingButton") && strName[1].Equals("0"))
            InitUIAutoFight();
        else if(obj.GetComponent<UIToggle>().value && strName[0].Equals("PagingButton") && strName[1].Equals("1"))
            InitPagingButton();
        else if (obj.GetComponent<UIToggle>().value && strName[0].Equals("PagingButton") && strName[1].Equals("2"))
        {
            InitAutoMedicineButton();
        }
    }

}
