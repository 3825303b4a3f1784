/*
 * Runs the pet potency window: the left side lists the pet's combat attributes with the bonus that
 * pending points would give, and the right side holds one AddPointItem slider per potency
 * attribute. OpenWindow registers message listeners and calls init, which loads the pet in
 * ShowLeft before ShowRight builds the sliders from it. Each slider change calls back into
 * GetUsedNum, ShowAddBtn, ShowLessBtn and ShowLeftQuecy to keep the total within the pet's unspent
 * potency. Confirm sends the four target values through SetPotency when some row has pending
 * points, and a Key_GetOnePetInfo message reruns init; CloseWindow removes every listener
 * OpenWindow added.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIPetAddPoint : UIBase
{
    //Left
    public GameObject mRuleObj;
    public GameObject mTip;
    public UISprite mRaceIcon;
    public UILabel mPetName;
    public UILabel xiuweiLab;
    public UIScrollView dragPage;
    /// <summary>
    /// Shared key: it is registered for the confirmation box in OpenWindow and set as the tip's
    /// contentCallback for btnReset, so the box's answer reaches TipCallBack.
    /// </summary>
    private static string ResetPotencyKey = "ResetPotencyKey";
    public PetAttrItem tempPetAttr;//左侧属性第1条属性
    /// <summary>
    /// Rebuilt in ShowLeft in attName order; ShowAdditiveAttr indexes it by attribute position, so
    /// it must be filled first.
    /// </summary>
    List<PetAttrItem> LeftPetAttrList = new List<PetAttrItem>();//左侧所有属性（用于逐条刷新附加属性）
    public UIGrid leftGrid;

    //right
    public UILabel leftQuency;//剩余-潜能
    public AddPointItem[] PointItems;
    public UILabel[] TipLabs;
    public UITable labGrid;
    public UIMainGeneralItem resetBtn;

    private UIPets uiPreview;//主界面
    private UIPetAddPointData uiData;
    private PetItem petItem;
    private PetsSetting.PetsData petSetting;
    public override void OpenWindow(UIFont font, UIInfo info)
    {
        base.OpenWindow(font, info);
        // CloseWindow removes these same four registrations; add and reset replies share one
        // handler.
        UIManager.Instance.AddMessageBoxListener(UIPetAddPoint.ResetPotencyKey, TipCallBack);
        Messenger<PetItem>.AddListener("Key_GetOnePetInfo", OnGetOnePetInfo);
        Messenger<int>.AddListener("Key_ResetPetPotency", AddPotencyCallBack);
        Messenger<int>.AddListener("Key_AddPetPotency", AddPotencyCallBack);
        // ShowLeft reads nSelectPetId from this, so the window must be opened with a
        // UIPetAddPointData.
        uiData = info.mUIData as UIPetAddPointData;
        init();
    }

    void TipCallBack(bool isOk)
    {
        if (isOk)
        {
            Player.me.mPets.ResetPotency(uiData.nSelectPetId);
        }
    }

    void AddPotencyCallBack(int id)
    {
        // Only calls GetPet with the id; the window itself redraws only in OnGetOnePetInfo.
        Player.me.mPets.GetPet(id);
    }

    //获得了当前宠物数据，刷新显示
    void OnGetOnePetInfo(PetItem item)
    {
        init();
    }

    void init()
    {
        // Hides the pets page's model camera while this window is open; CloseWindow turns it back
        // on.
        uiPreview = UIManager.Instance.GetUIByName("UIPets") as UIPets;
        if (uiPreview != null)
        {
            uiPreview.SetMeshCameraActive(false);
        }

        // ShowLeft loads petItem and petSetting, which ShowRight and the slider callbacks into
        // this window read, so it runs first.
        ShowLeft();
        ShowRight();
    }

    public override void OnClickEvent(GameObject obj)
    {
        // Button names have the form prefix_argument; only the prefix picks the case, and raceBtn
        // carries a skill id after the underscore.
        string[] split = obj.name.Split(new char[] { '_' });
        switch (split[0])
        {
            case "closeBtn":
                UIManager.Instance.CloseUI(name);
                break;
            case "btnDefault":
                // Auto-distribute: leftNum starts at the unspent potency, ShowRight zeroes every
                // row's useNum and resets the sliders, then ShowDefault spends leftNum point by
                // point.
                leftNum = petItem.GetLeftPotency();
                ShowRight();
                ShowDefault();
                break;
            case "btnReset":
                List<PetsSetting.PotencyDefine> mPotList = PetsSetting.GetPotencyDefine();
                string propTips = "重置潛能需要消耗：";
                ItmTipInfo info = new ItmTipInfo();
                // Only the first potency define's cost is used; a cost item genre of zero or less
                // resets at once without a confirmation box.
                if (mPotList[0].mIndex.nGenre <= 0)
                {
                    TipCallBack(true);
                    break;
                }
                info.contentCallback = ResetPotencyKey;
                info.content = propTips;
                info.mItem = mPotList[0].mIndex;
                int rate = mPotList[0].itemNum;
                int hasNum = ItemManager.instance.GetItemNumInBag(info.mItem);
                // NGUI colour markup: the count is red when the bag holds less than the cost and
                // green otherwise, e.g. 2/5 in red.
                if (hasNum < rate)
                {
                    info.strLabNum = string.Format("[ff0000]{0}/{1}[-]", hasNum, rate);
                }
                else
                {
                    info.strLabNum = string.Format("[00ff00]{0}/{1}[-]", hasNum, rate);
                }
                UIManager.Instance.ShowItemTipBox(info);
                break;
            case "btnConfirm":
                SendPotency();
                break;
            case "btnRule":
                mRuleObj.SetActive(true);
                break;
            case "closeRule":
                mRuleObj.SetActive(false);
                break;
            case "item":
                ShowPotencyTip();
                break;
            case "closeTip":
                mTip.SetActive(false);
                break;
            case "raceBtn":
                // The id comes from the name ShowLeft gives mRaceIcon.
                int skillId = int.Parse(split[1]);
                UIManager.Instance.ShowSkillTips(skillId);
                break;
            default:
                UIManager.Instance.PushScreenTip(StringsMgr.GetString("G_NO_OPEN"));
                break;
        }
    }

    void ShowPotencyTip()
    {
        mTip.SetActive(true);
        List<PetsSetting.PotencyDefine> templist = PetsSetting.GetPotencyDefine();
        // Stops at the shorter of the define list and the label array, so extra defines get no
        // label.
        for (int j = 0; j < templist.Count && j < TipLabs.Length; j++)
        {
            PetsSetting.PotencyDefine define = templist[j];
            string name = "1" + PetsSetting.mFightPetDefineData.PotencyName[j];
            string desc = "";
            for (int i = 0; i < define.mPotencyMagicList.Count; i++ )
            {
                MAGIC_ATTRIB magicEnum = MagicDesc.GetIdFormString(define.mPotencyMagicList[i].strMagic);
                MagicAttrib magicItem = new MagicAttrib(magicEnum, 0, 0, 0);
                string dStr = UIHelper.GetMagicDesc(magicItem, false);
                // The description is built for a zero-valued attribute; dropping the ']0['
                // fragment and the ASCII and full-width colons leaves only the attribute text,
                // which follows the computed amount.
                string attrText = dStr.Replace("]0[", "][").Replace(":", "").Replace("：", "");
                // Per-point gain scaled by growLimit, e.g. nNum 2 and growLimit 1.255 give 2.51
                // after rounding to two places.
                float amount  = define.mPotencyMagicList[i].nNum * petItem.growLimit;
                amount = (float)Math.Round(amount, 2);
                if (desc != "")
                {
                    desc += "、" + amount.ToString() + attrText;
                }
                else
                {
                    desc = amount.ToString() + attrText;
                }
                
            }
            TipLabs[j].text = string.Format(StringsMgr.GetString("UIPetAddPoint_Tip"),name,desc);
        }
        labGrid.Reposition();
    }


    #region ---------加点逻辑---------
    int leftNum = -1;

    /// <summary>
    /// Recurses once per pass that hands out points; once every row has hit the 60% cap the
    /// allocation stops.
    /// </summary>
    void ShowDefault()
    {
        // Recomputed on each pass because every added point changes the shortfalls and which rows
        // are still under the cap.
        Dictionary<int, float> lerpDic = GetlerpDic();
        if (leftNum > 0 && lerpDic.Count > 0)
        {
            GetPotencyIndex(lerpDic);
            ShowDefault();
        }
        else
        {
            // Cleared whether the points ran out or no row remains under the cap.
            leftNum = 0;
        }
    }

    /// <summary>
    /// For each attribute below the 60% cap, the shortfall of its current plus added points
    /// against its configured share of maxPotency.
    /// </summary>
    private Dictionary<int, float> GetlerpDic()
    {
        int totalAllot = petSetting.GetTotleAllot();
        Dictionary<int, float> lerpDic = new Dictionary<int, float>();
        for (int i = 0; i < petSetting.PotencyAllot.Length; i++)
        {
            // The float cast avoids integer division; e.g. allot {3,2,3,2} with maxPotency 100
            // gives targets 30, 20, 30, 20.
            float targetPoints = (float)petSetting.PotencyAllot[i] / totalAllot * petItem.maxPotency;
            // Keys index PotencyAllot, potencyList and PointItems together, so the last two need
            // at least as many entries as PotencyAllot.
            int propItemNum = petItem.potencyList[i] + PointItems[i].useNum;
            // The cap applies to current allocation plus pending points; a row over its configured
            // share but under the cap still enters, with a negative shortfall.
            if (PointItems[i].getTargetPotency() < petItem.maxPotency * 0.6f)
            {
                // E.g. target 30 with 10 allocated and 5 pending gives a shortfall of 15.
                lerpDic.Add(i, targetPoints - propItemNum);
            }
        }
        return lerpDic;
    }

    private void GetPotencyIndex(Dictionary<int, float> lerpDic)
    {
        // Sorted in descending order, so index 0 is the largest shortfall; a single row below the
        // cap leads alone.
        List<float> sortList = Global.PopSort(lerpDic.AsList(), false);
        // Unique largest shortfall: one point goes to the first row holding it.
        if (sortList.Count < 2 || sortList[0] != sortList[1])
        {
            foreach (KeyValuePair<int, float> item in lerpDic)
            {
                if (item.Value == sortList[0])
                {
                    if (PointItems[item.Key].getTargetPotency() < petItem.maxPotency * 0.6f )
                    {
                        PointItems[item.Key].addValue(true);
                        leftNum--;
                    }
                    // Stops after the first match, so only one row gains a point in this branch.
                    break;
                }
            }
        }
        else
        {
            // Tie at the top, compared by exact float equality: every tied row below the cap gets
            // a point this pass; e.g. shortfalls 15, 10, 15, 10 add one point to rows 0 and 2 and
            // lower leftNum by 2.
            List<int> keys = new List<int>();
            foreach (KeyValuePair<int, float> item in lerpDic)
            {
                if (item.Value == sortList[0])
                {
                    keys.Add(item.Key);
                }
            }
            for (int j = 0; j < keys.Count; j++)
            {
                if (PointItems[keys[j]].getTargetPotency() < petItem.maxPotency * 0.6f)
                {
                    PointItems[keys[j]].addValue(true);
                    leftNum--;
                }
            }
        }
    }
    #endregion

    void SendPotency()
    {
        bool noPotency = true;
        for (int i = 0; i < PointItems.Length; i++)
        {
            // The target minus the current allocation equals the row's positive useNum, so any
            // value above zero means there is something to send.
            if (PointItems[i].getTargetPotency() - petItem.potencyList[i] > 0)
            {
                noPotency = false;
                break;
            }
        }
        if (noPotency)
        {
            UIManager.Instance.PushScreenTip("請先選擇加點數");
            return;
        }
        // Rows 0 to 3 fill SetPotency's four values in this fixed order, so PointItems needs at
        // least four entries.
        int spiritNum = PointItems[0].getTargetPotency();
        int strNum = PointItems[1].getTargetPotency();
        int conNum = PointItems[2].getTargetPotency();
        int agiNum = PointItems[3].getTargetPotency();
        Player.me.mPets.SetPotency(uiData.nSelectPetId, spiritNum, strNum, conNum, agiNum);
    }

    //刷新左边
    void ShowLeft()
    {
        int petId = uiData.nSelectPetId;
        petItem = Player.me.mPets.GetPetItemData(petId);
        petSetting = PetsSetting.GetDicPetBaseDataById(petItem.petID);

        mPetName.text = ItemManager.GetColorStr(petItem.petName, petSetting.qlt);
        xiuweiLab.text = StringsMgr.GetString("UIBattlePoint") + petItem.fightPower;

        PetsSetting.PetRace raceItem = PetsSetting.GetRaceDataById( petSetting.raceId );
        DynamicAtlasMgr.Instance.SetUISprite(mRaceIcon, raceItem.iconName, UIManager.ms_uicommon_atlas);
        // Encodes the race skill id so the raceBtn click case can parse it back out.
        mRaceIcon.name = "raceBtn_" + petSetting.nRaceSkillID;
        dragPage.UpdateScrollbars();

        leftGrid.ShowChildren(false);
        // Cleared so the rows added below line up with attName indices.
        LeftPetAttrList.Clear();
        int npcId = petSetting.npcID;

        string[] attnameList = PetsSetting.attName;
        for (int i = 0; i < attnameList.Length; i++)
        {
            GameObject attrObj = leftGrid.AddChildFromTemplate(tempPetAttr.gameObject, i.ToString());
            PetAttrItem item = attrObj.GetComponent<PetAttrItem>();
            item.labLeftTitle.text = attnameList[i];
            LeftPetAttrList.Add(item);
        }
        //左下显示潜能加的属性
        ShowAdditiveAttr(false);
        leftGrid.Reposition();
    }
    private int GetpotencyValue(int index, float num)
    {
        int potency = 0;
        if (index < petItem.finalPotencyList.Count)
        {
            // Truncated product of the final potency, num and growLimit; an index past
            // finalPotencyList gives 0.
            potency = (int)(petItem.finalPotencyList[index] * num * petItem.growLimit);
        }
        return potency;
    }

    //刷新右边
    void ShowRight()
    {
        int petId = uiData.nSelectPetId;
        leftQuency.text = petItem.GetLeftPotency().ToString();
        if (petItem.GetLeftPotency() > 0)
        {
            // ShowResetBtn below sets the reset button's final colour from the used potency.
            resetBtn.mIcon.color = Color.white;
            ShowAddBtn(true);
        }
        else
        {
            ShowAddBtn(false);
            ShowLessBtn(false);
        }
        ShowResetBtn();
        PetsSetting.PetBasePotency petBasic = PetsSetting.GetPetBasePotencyByLv(petItem.level);

        // Zeroes every row, including rows the bounded loop below skips, so GetUsedNum starts from
        // nothing.
        for (int j = 0; j < PointItems.Length; j++)
        {
            PointItems[j].useNum = 0;
        }
        // Bounded by whichever is shortest of the rows, the potency names and the pet's final
        // potency list.
        for (int i = 0; i < PointItems.Length && i < PetsSetting.mFightPetDefineData.PotencyName.Length && i < petItem.finalPotencyList.Count; i++)
        {
            PointItems[i].labName.text = PetsSetting.mFightPetDefineData.PotencyName[i];
            // The base potency for the pet's level sets each slider's limit marker and total.
            PointItems[i].InitSlider(petId, petBasic.potencyList[i], petItem.finalPotencyList[i], petItem.potencyList[i]);
        }
    }
    public int GetUsedNum()
    {
        int usedNum = 0;
        for (int i = 0; i < PointItems.Length; i++)
        {
            if (PointItems[i].useNum > 0)
            {
                usedNum = usedNum + PointItems[i].useNum;
            }
        }
        return usedNum;
    }

    
    public void ShowAddBtn(bool show)
    {
        for (int i = 0; i < PointItems.Length; i++)
        {
            if (PointItems[i].btnAdd != null)
            {
                // A full slider keeps its add button hidden whatever show says.
                if (PointItems[i].mAddSlider.value >= 1)
                {
                    PointItems[i].btnAdd.SetActive(false);
                }
                else
                {
                    PointItems[i].btnAdd.SetActive(show);
                }
            }
        }
    }
    public void ShowLessBtn(bool show)
    {
        for (int i = 0; i < PointItems.Length; i++)
        {
            if (PointItems[i].btnLess != null)
            {
                PointItems[i].btnLess.SetActive(show);
            }
        }
    }

    public void ShowResetBtn(int useNum = 0)
    {
        // Reset is clickable only after the pet has spent potency; the collider is disabled as
        // well, so a gray button takes no clicks.
        bool show = petItem.GetHasUsedPotency() > 0;
        if (show)
        {
            resetBtn.mIcon.color = Color.white;
            resetBtn.GetComponent<BoxCollider>().enabled = true;
        }
        else
        {
            resetBtn.mIcon.color = UIHelper.GrayColor;
            resetBtn.GetComponent<BoxCollider>().enabled = false;
        }
    }

    public void ShowLeftQuecy()
    {
        ShowAdditiveAttr();
        // Unspent minus pending, shown as 0 rather than as a negative number.
        if (petItem.GetLeftPotency() - GetUsedNum() < 0)
        {
            leftQuency.text = "0";
        }
        else
        {
            leftQuency.text = (petItem.GetLeftPotency() - GetUsedNum()).ToString();
        }
        
    }

	int GetPotencyAttribValue(string attType){
		List<PetsSetting.PotencyDefine>  templist = PetsSetting.GetPotencyDefine();
		// Assumes the define list has at least one entry per PointItems row.
		for(int j = 0; j < PointItems.Length ; j++)
		{
			for(int i = 0; i < templist[j].mPotencyMagicList.Count; i++)
			{
				if(templist[j].mPotencyMagicList[i] != null)
				{
					string type = templist[j].mPotencyMagicList[i].strMagic;
					if(type == attType)
					{
						// The first define that lists this attribute wins; e.g. useNum 5, nNum 2
						// and growLimit 1.5 give 15.
						return (int)(PointItems[j].useNum * templist[j].mPotencyMagicList[i].nNum * petItem.growLimit);
					}
				}
			}
			
		}
		return 0;
	}

    /// <summary>
    /// 显示左方显示潜能加的属性
    /// </summary>
    /// <param name="showRight">显示右侧加由多少潜能得来</param>
    void ShowAdditiveAttr(bool showRight = true)//在 ShowAddBtn() 调用之前，useNum的结果数就已经计算出来了
    {
        if (petItem == null)
        {
            return;
        }

        string[] attNameList = PetsSetting.attName;
        int[] petPotencyValueList = new int[attNameList.Length];
        int[] valueList = new int[attNameList.Length];
        // The fixed indices 0 to 10 require attName to have at least 11 entries.
        valueList[0] = petItem.GetDamage();
        valueList[1] = (int)petItem.GetLifeMax();
        valueList[2] = petItem.GetAttackRating();
        valueList[3] = petItem.GetDefend();
        valueList[4] = petItem.GetDeadlystrike();
        valueList[5] = petItem.GetDefendDeadlystrike();
        valueList[6] = petItem.GetGoldResist();
        valueList[7] = petItem.GetWoodResist();
        valueList[8] = petItem.GetWaterResist();
        valueList[9] = petItem.GetFireResist();
        valueList[10] = petItem.GetEarthResist();

        petPotencyValueList[0] = petItem.GetPotencyDamage();
        petPotencyValueList[1] = petItem.GetPotencyLifeMax();
        petPotencyValueList[2] = petItem.GetPotencyAttackRating();
        petPotencyValueList[3] = petItem.GetPotencyDefend();
        petPotencyValueList[4] = petItem.GetPotencyDeadlystrike();
        petPotencyValueList[5] = petItem.GetPotencyDefendDeadlystrike();
        petPotencyValueList[6] = petItem.GetPotencyResist();
        petPotencyValueList[7] = petItem.GetPotencyResist();
        petPotencyValueList[8] = petItem.GetPotencyResist();
        petPotencyValueList[9] = petItem.GetPotencyResist();
        petPotencyValueList[10] = petItem.GetPotencyResist();
        for (int j = 0; j < attNameList.Length; j++)
        {
            // LeftPetAttrList and attType are indexed alongside attName, so all three need
            // matching lengths.
            LeftPetAttrList[j].labLeftTitle.text = attNameList[j];
            LeftPetAttrList[j].labMiddleValue.text = valueList[j].ToString();
            int tempAttr = GetPotencyAttribValue(PetsSetting.attType[j]);
            // The right column shows the pending bonus only when requested and positive.
            if (tempAttr > 0 && showRight != false)
                LeftPetAttrList[j].labRightValue.text = "+" + tempAttr;
            else
                LeftPetAttrList[j].labRightValue.text = "";
        }
    }

    public override void CloseWindow() {
        base.CloseWindow();
        UIManager.Instance.RemoveMessageBoxListener(UIPetAddPoint.ResetPotencyKey, TipCallBack);
        Messenger<PetItem>.RemoveListener("Key_GetOnePetInfo", OnGetOnePetInfo);
        Messenger<int>.RemoveListener("Key_AddPetPotency", AddPotencyCallBack);
        Messenger<int>.RemoveListener("Key_ResetPetPotency", AddPotencyCallBack);
        uiPreview = UIManager.Instance.GetUIByName("UIPets") as UIPets;
        if (uiPreview != null)
        {
            // Restores the model camera unless the learn-skill panel is showing.
            if(!uiPreview.mPetMainPage.LearnSkillPanel.gameObject.activeSelf)
            {
                uiPreview.SetMeshCameraActive(true);
            }
        }
    }
   
}

/// <summary>
/// 添加点数所需要的数据
/// </summary>
public class UIPetAddPointData : UIData
{
    //选中的宠物id
    public int nSelectPetId = -1;
    //构造
    public UIPetAddPointData(int petId)
    {
        // The pet whose potency the window edits; ShowLeft, ShowRight, TipCallBack and SendPotency
        // read it.
        nSelectPetId = petId;
    }
    /// <summary>
    /// 将需要的数据从服务器返回的数据中分析并保存起来
    /// </summary>
    public override void AnalyzeToData(string custom, byte[] data)
    {
        base.AnalyzeToData(custom, data);
    }
}
