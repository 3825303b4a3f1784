/*
 * Drives the role attribute and talent-point panel. Attribute values come from a Lua GetAttDes
 * call and are laid out over swipeable pages, while talent points are assigned locally and then
 * sent to the server. mDeltaTalentAttrib holds the pending points per talent (strength, dexterity,
 * vitality, energy) and mRemainPotential holds the points still free. Add, reduce and recommend
 * change both, and RefreshBaseAttAdd previews the result as green bonuses through the
 * talent-to-attribute map that Start builds. After an assignment, a messenger event clears the
 * pending points.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIRoleAtt : MonoBehaviour
{
	//~ Fields ........................................................................................
	
	public UIPlayTween	  mAttTween;
	public UIMainGeneralItem	mAttTemp;
	public UIGrid mBaseAttGrid;
	public UILabel mBaseAttLabel;
	/// <summary>
	/// The count of each info list sets how many rows its grid shows, and each entry supplies the
	/// row's icon and description.
	/// </summary>
	public List<UIAttItem> mBaseAttInfo;

    public UIGrid mBaseAttGrid1;
    public UILabel mBaseAttLabel1;
    public List<UIAttItem> mBaseAttInfo1;

	public UIGrid m5kxGrid;
	public UILabel m5kxLabel;
	public List<UIAttItem> m5kxInfo;
	public UIGrid m5tGrid;
	public UILabel m5tLabel;
	public List<UIAttItem> m5tInfo;
	public UIGrid m5rtGrid;
	public UILabel m5rtLabel;
	public List<UIAttItem> m5rtInfo;
	public UIGrid m5rGrid;
	public UILabel m5rLabel;
	public List<UIAttItem> m5rInfo;
    public UIGrid m5rrGrid;
    public UILabel m5rrLabel;
    public List<UIAttItem> m5rrInfo;

	public List<UITalentItem> mTalentInfo;

	public UILabel mLeftTalentPoint;
	/// <summary>
	/// Pending points per talent in the order strength, dexterity, vitality, energy; add_N and
	/// reduce_N buttons index into it.
	/// </summary>
	public int[] mDeltaTalentAttrib = new int[4];
	
	public UISprite mAttLeftArrow;
	public UISprite mAttRightArrow;
	/// <summary>
	/// One sprite per page; their count sets the last page index, and AttDrag rewrites the last
	/// character of each sprite name.
	/// </summary>
	public UISprite[] mPages;
	/// <summary>
	/// One tween per page, indexed by page number; it slides its page out, and AttTweenOver brings
	/// the next page in.
	/// </summary>
	public UIPlayTween[] mAttPlayTweens;
	public UIAttDrag mAttDrag;
	public GameObject mTalentTipsObj;
	
	/// <summary>
	/// Row widgets shared by all grids and indexed by position on the current page (start + i), so
	/// each page reuses the same items by re-parenting them.
	/// </summary>
	private List<UIMainGeneralItem> mAttItemPool = new List<UIMainGeneralItem>();
	private int mCurAttPage = 0;
	/// <summary>
	/// False while a page slide is running, which blocks further swipes until the drag object's
	/// tween ends in AttTweenOver.
	/// </summary>
	private bool mCanDragAtt = true;

    /// <summary>
    /// Plain base-attribute lines (six) and five-element lines (five) from the last page-0 refresh;
    /// RefreshBaseAttAdd appends the preview bonuses to them.
    /// </summary>
    private string[] mBaseAttDes0 = new string[6];
    private string[] m5kxDes0 = new string[5];

    private int mRemainPotential;
    /// <summary>
    /// Set by the first Refresh, so later calls keep the locally adjusted free-point count.
    /// </summary>
    private bool mInit = false; 

    private string[] mTalentDes = new string[]{"力量", "敏捷", "靈巧", "體質"};

    /// <summary>
    /// Links one talent to a base-attribute slot; callBack turns a point count into that slot's
    /// bonus.
    /// </summary>
    private class TalentMapBaseAtt {
        public int baseAttIndex;
        public BaseAttCallBack callBack;
    }
    /// <summary>
    /// Takes a faction id, a route id (1 in every call shown) and a point count, and returns the
    /// bonus.
    /// </summary>
    private delegate float BaseAttCallBack(byte byFactionId, byte byRouteId, int num);
    /// <summary>
    /// The outer index is the talent, and the inner entries are the base slots it feeds; the list
    /// stays empty until InitMap runs in Start.
    /// </summary>
    private List<TalentMapBaseAtt[]> mTalentMapBaseAtt = new List<TalentMapBaseAtt[]>();

	//~ Methods .......................................................................................

	public void Refresh() {
		// Free points are read from the player only on the first call; after that, the count
		// adjusted by add and reduce is kept.
		if (!mInit) {
			mInit = true;
			mRemainPotential = Player.me.GetRemainPotential();
		}
		RefreshTalent();
		RefreshAtt();
		// A zero delta with forceRefreshPage changes no page, but it reactivates the current page
		// and redraws the arrows and page dots.
		AttDrag(Vector2.zero, true);
	}

    private void RefreshAtt() {
		// Page 0 shows base attributes, then five-element values starting at Lua index 6. Pages 1
		// and 2 chain two lists, the second starting after the first list's count, and page 3
		// shows one list.
		if (mCurAttPage == 0) {
			RefreshAttList(mBaseAttGrid, mBaseAttLabel, mBaseAttInfo, 0);
			RefreshAttList(m5kxGrid, m5kxLabel, m5kxInfo, 6);
            SetGridState(mBaseAttGrid, m5kxGrid);
            // RefreshAttList has just overwritten the page-0 labels with plain values, so the
            // preview is reapplied when any talent has pending points.
            for (int i = 0; i < mDeltaTalentAttrib.Length; i++) {
                if (mDeltaTalentAttrib[i] > 0) {
                    RefreshBaseAttAdd();
                    break;
                }          
            }
        }
        else if (mCurAttPage == 1) {
            RefreshAttList(m5tGrid,  m5tLabel,  m5tInfo,  0);
            RefreshAttList(m5rtGrid, m5rtLabel, m5rtInfo, m5tInfo.Count);
            SetGridState(m5tGrid, m5rtGrid);
        }
		else if (mCurAttPage == 2) {
			RefreshAttList(m5rGrid,  m5rLabel,  m5rInfo,  0);
            RefreshAttList(m5rrGrid, m5rrLabel, m5rrInfo, m5rInfo.Count);
            SetGridState(m5rGrid, m5rrGrid);
		}
        else if (mCurAttPage == 3) {
            RefreshAttList(mBaseAttGrid1, mBaseAttLabel1, mBaseAttInfo1, 0);
            SetGridState(mBaseAttGrid1);
        }
	}

    /// <summary>
    /// Shows the parent of each grid passed in and hides the parent of every other known grid;
    /// matched entries are nulled in the local copy so the hiding loop skips them.
    /// </summary>
    private void SetGridState(params UIGrid[] grids) {
        UIGrid[] grids1 = new UIGrid[] {
            mBaseAttGrid, mBaseAttGrid1,
			m5kxGrid,
			m5tGrid,
			m5rtGrid,
			m5rGrid,
			m5rrGrid,
		};
        for (int i = 0; i < grids.Length; i++) {
            for (int j = 0; j < grids1.Length; j++) {
                if (grids[i] == grids1[j]) {
                    grids1[j].transform.parent.gameObject.SetActive(true);
                    grids1[j] = null;
                    break;
                }
            }
        }
        for (int i = 0; i < grids1.Length; i++) {
            // Unity's object-to-bool conversion skips both the nulled entries and any destroyed
            // grid.
            if (grids1[i]) {
                grids1[i].transform.parent.gameObject.SetActive(false);
            }
        }
    }

    private void RefreshAttList(UIGrid grid, UILabel text, List<UIAttItem> target, int start) {
        string s_des = string.Empty;
        // Lua returns this page's values from start onward; value i pairs with row i, and a
        // missing value is shown as 0.
        object[] do_values = LuaScriptMgr.Instance.CallTableFunction("uiMyRole", "GetAttDes", GameClient.Instance.mainPlayerNpc, mCurAttPage, start);
        for (int i = 0; i < target.Count; i++) {
            UIMainGeneralItem item = null;
            int j = start + i;
            // A row is taken from the pool at start + i or instantiated and appended. Page 0's
            // five-element list, starting at 6, uses pool items 6 to 10.
            if (mAttItemPool.Count > j) {
                item = mAttItemPool[j];
                if (item.transform.parent != grid.transform) {
                    item.transform.parent = grid.transform;
                }
                item.gameObject.SetActive(true);
            }
            else {
                item = UIBase.Instantiate(mAttTemp.gameObject, grid.transform, string.Format("num_{0:00}", i)).GetComponent<UIMainGeneralItem>();
                mAttItemPool.Add(item);
            }
            item.mIcon.spriteName = target[i].mIconSpriteName;
            object obj = null;
            if (do_values.Length <= i)
            {
                obj = 0;
            }
            else
            {
                obj = do_values[i];
            }
            if (!string.IsNullOrEmpty(s_des))
            {
                s_des = string.Format("{0}\n{1}：{2}", s_des, target[i].mAttDes, obj);
            }
            else
            {
                s_des = string.Format("{0}：{1}", target[i].mAttDes, obj);
            }
            // Plain lines for the two page-0 grids are cached per row, so previews can be rebuilt
            // without calling Lua again.
            if (grid == mBaseAttGrid)
            {
                mBaseAttDes0[i] = string.Format("{0}：{1}", target[i].mAttDes, obj);
            }
            else if (grid == m5kxGrid)
            {
                m5kxDes0[i] = string.Format("{0}：{1}", target[i].mAttDes, obj);
            }
        }
        grid.repositionNow = true;
        text.text = s_des;
	}

	/// <summary>
	/// Runs when a tween ends. If the drag object's own tween ended, swiping is enabled again. Any
	/// other object is the page that slid out: it is hidden, the values for the new current page
	/// are refreshed, and that page is reset to the origin, shown and played in.
	/// </summary>
	public void AttTweenOver(GameObject obj) {
		if (obj == mAttDrag.gameObject) {
			mCanDragAtt = true;
			return;
		}

		obj.SetActive(false);
		RefreshAtt();
		mAttPlayTweens[mCurAttPage].transform.localPosition = Vector3.zero;
		mAttPlayTweens[mCurAttPage].gameObject.SetActive(true);
		mAttDrag.GetComponent<UIPlayTween>().Play(true);
	}

	/// <summary>
	/// A swipe beyond 20 units changes the page: negative x moves forward and positive x moves
	/// back, bounded by the first and last page. The outgoing page's tween targets 400 units off in
	/// the swipe direction, and the post-increment or post-decrement plays the old page before the
	/// index moves.
	/// </summary>
	public void AttDrag(Vector2 delta, bool forceRefreshPage = false) {
		if (mCanDragAtt) {
			if (mCurAttPage < mPages.Length - 1 && delta.x < -20f) {
				mCanDragAtt = false;
				TweenPosition tp = mAttPlayTweens[mCurAttPage].GetComponent<TweenPosition>();
				tp.from = Vector3.zero;
				tp.to = Vector3.left * 400;
				mAttPlayTweens[mCurAttPage].tweenGroup = 0;
				mAttPlayTweens[mCurAttPage++].Play(true);
			}
			else if (mCurAttPage > 0 && delta.x > 20f) {
				mCanDragAtt = false;
				TweenPosition tp = mAttPlayTweens[mCurAttPage].GetComponent<TweenPosition>();
				tp.from = Vector3.zero;
				tp.to = Vector3.right * 400;
				mAttPlayTweens[mCurAttPage].tweenGroup = 0;
				mAttPlayTweens[mCurAttPage--].Play(true);
			}
		}

		if (forceRefreshPage) {
			mAttPlayTweens[mCurAttPage].gameObject.SetActive(true);
		}

		// Arrows and dots are redrawn only when a swipe started or a refresh is forced; the left
		// arrow is greyed on the first page and the right arrow on the last.
		if (mCanDragAtt == false || forceRefreshPage) {
			if (mCurAttPage == 0) {
				mAttLeftArrow.color = Color.grey;
				mAttRightArrow.color = Color.white;
			}
			else if (mCurAttPage == mPages.Length - 1) {
				mAttLeftArrow.color = Color.white;
				mAttRightArrow.color = Color.grey;
			}
			else {
				mAttLeftArrow.color = Color.white;
				mAttRightArrow.color = Color.white;
			}

			for (int i = 0; i < mPages.Length; i++) {
				string s = mPages[i].spriteName;
				int j = 1;
				if (i == mCurAttPage) {
					j = 2;
				}
				// The last character of each sprite name becomes 2 for the current page and 1 for
				// the others, so a name ending in 1 ends in 2 when its page is selected.
				mPages[i].spriteName = string.Format("{0}{1}", s.Substring(0, s.Length - 1), j);
				mPages[i].MakePixelPerfect();
			}
		}
	}

	/// <summary>
	/// Button names are split on underscores: add_N and reduce_N adjust talent N, the talent_
	/// buttons act on the whole assignment, and two buttons toggle the tips panel.
	/// </summary>
	public void OnClickEvent(GameObject obj) {
		string[] type = obj.name.Split('_');

		if (type[0].Equals("add")) {
			int attrib;
			// A non-numeric or negative index is ignored.
			if (int.TryParse(type[1], out attrib) && attrib >= 0) {
				OnIncrease(attrib);
			}
		}
		else if (type[0].Equals("reduce")) {
			int attrib;
			if (int.TryParse(type[1], out attrib) && attrib >= 0) {
				OnDecrease(attrib);
			}
		}else if(type[0].Equals("talent")){
            if (type[1].Equals("resetBtn")) {
                ResetTalentPoint();
            } else if (type[1].Equals("okBtn")) {
                // If the free-point count is unchanged, nothing was assigned, so a tip is shown
                // instead of sending the assignment.
                if (mRemainPotential == Player.me.GetRemainPotential())
                {
                    UIManager.Instance.PushScreenTip("你還沒有分配點數！");
                }
                else
                {
                    ApplyAssignTalent();
                }                
            } else if (type[1].Equals("recommendBtn")) {
                // The recommendation checks the player's free points, not the local count.
                if (Player.me.GetRemainPotential() > 0)
                {
                    RecommendTalent();
                }
                else
                {
                    UIManager.Instance.PushScreenTip("你沒有多餘的天賦點數了！");
                }
                
            }
        }else if (type[0].Equals("talentTipsBtn")) {
            mTalentTipsObj.SetActive(true);
            return;
		}else if (type[0].Equals("closeTipsBtn")) {
			mTalentTipsObj.SetActive(false);
		}
	}

    /// <summary>
    /// Sums the bonus of each mapped callback for every talent with pending points into six slots.
    /// Slots 0 to 4 add a green +N to their cached base line. Slot 5 adds nothing to its own line
    /// and is added to every five-element line instead, so 3 pending dexterity points yielding a
    /// resist bonus of 12 put +12 on all five lines.
    /// </summary>
    private void RefreshBaseAttAdd() {
        Npc npc = Player.me.GetNpc();
        int[] num = new int[6];
        for (int i = 0; i < mDeltaTalentAttrib.Length; i++) {
            if (mDeltaTalentAttrib[i] > 0) { //改变过加点
                for (int j = 0; j < mTalentMapBaseAtt[i].Length; j++) {
                    TalentMapBaseAtt mapInfo = mTalentMapBaseAtt[i][j];
                    // Each bonus is truncated to an int before it is added to the slot.
                    num[mapInfo.baseAttIndex] +=  (int)mapInfo.callBack((byte)npc.factionId, 1, mDeltaTalentAttrib[i]);
                }
            }
        }
        string s_des = "";
        for (int i = 0; i < num.Length; i++) {
            string des = mBaseAttDes0[i];
            if (num[i] > 0 && i != num.Length - 1) {
                des = string.Format("{0} [00ff00]+{1}[-]", des, num[i]);
            }
            if (string.IsNullOrEmpty(s_des)) {
                s_des = des;
            } else {
                s_des = string.Format("{0}\n{1}", s_des, des);
            }
        }
        mBaseAttLabel.text = s_des;
        s_des = "";
        int extra  = num[num.Length - 1];
        for (int i = 0; i < m5kxDes0.Length; i++) {
            string des = m5kxDes0[i];
            if (extra > 0) {
                des = string.Format("{0} [00ff00]+{1}[-]", des, extra);
            }
            if (string.IsNullOrEmpty(s_des)) {
                s_des = des;
            } else {
                s_des = string.Format("{0}\n{1}", s_des, des);
            } 
        }
        m5kxLabel.text = s_des;
    }

	/// <summary>
	/// Moves one free point into the pending count for attrib and redraws only that talent's label
	/// and the preview; with no free points it shows a tip instead.
	/// </summary>
	public void OnIncrease(int attrib) {
		if (mRemainPotential <= 0) {
			UIManager.Instance.PushScreenTip("你沒有多餘的天賦點數了！");
		} else {
			mRemainPotential--;
			mDeltaTalentAttrib[attrib]++;
		
			RefreshTalent(attrib);

			RefreshBaseAttAdd();
		}
	}

	/// <summary>
	/// Only pending points can be taken back, so a talent never drops below its committed value
	/// here.
	/// </summary>
	public void OnDecrease(int attrib) {
		if (mDeltaTalentAttrib[attrib] <= 0) {
			UIManager.Instance.PushScreenTip("你還不能這樣做！");
		} else {
			mRemainPotential++;
			mDeltaTalentAttrib[attrib]--;
		
			RefreshTalent(attrib);

			RefreshBaseAttAdd();
		}
	}

	/// <summary>
	/// A label shows the committed value plus any pending points in green: strength 20 with 3
	/// pending reads 20+3. An attrib of -1 redraws all four labels; the free-point label is redrawn
	/// either way.
	/// </summary>
	private void RefreshTalent(int attrib=-1) {
        List<int> target = new List<int>();
        target.Add(Player.me.curStrength);
		target.Add(Player.me.curDexterity);
        target.Add(Player.me.curVitality);
        target.Add(Player.me.curEnergy);
		if (attrib < 0) {
			for (int i = 0; i < target.Count; i++) {
                mTalentInfo[i].mNumDes.text = mDeltaTalentAttrib[i] > 0 ? string.Format("{0}+[00ff00]{1}[-]", target[i], mDeltaTalentAttrib[i]) : target[i].ToString();
			}
		} else {
            mTalentInfo[attrib].mNumDes.text = mDeltaTalentAttrib[attrib] > 0 ? string.Format("{0}+[00ff00]{1}[-]", target[attrib], mDeltaTalentAttrib[attrib]) : target[attrib].ToString();
		}

        RefreshBasicTalent();
	}

	private void RefreshBasicTalent() {
        mLeftTalentPoint.text = string.Format("剩餘天賦點數：[00ff00]{0}[-]", mRemainPotential);
	}

	/// <summary>
	/// Replaces any pending points by splitting all of the player's free points by faction ratio.
	/// Each ratio is truncated to an int, each share is floored, and the remainder goes to the
	/// first talent with the highest ratio. 10 points with ratios 2,1,1,0 give 5,2,2,0, then the
	/// leftover 1 goes to strength, for 6,2,2,0.
	/// </summary>
	private void RecommendTalent() {
		int totalRemain = Player.me.GetRemainPotential();
		mRemainPotential = totalRemain;
		float totalRato = 0;
		float tempMaxRate = 0;
		int tempMaxTalent = 0;
		for (int i = 0; i < mDeltaTalentAttrib.Length; i++) {
			mDeltaTalentAttrib[i] = (int)PlayerSetting.GetTalentRatio((byte)Player.me.GetNpc().factionId, 1, i);
            totalRato += mDeltaTalentAttrib[i];
            if (mDeltaTalentAttrib[i] > tempMaxRate)
            {
                tempMaxRate = mDeltaTalentAttrib[i];
                tempMaxTalent = i;
            }
		}
		for (int i = 0; i < mDeltaTalentAttrib.Length; i++) {
			mDeltaTalentAttrib[i] = (int)(mDeltaTalentAttrib[i] / totalRato * totalRemain);
			mRemainPotential -= mDeltaTalentAttrib[i];
		}
        if (mRemainPotential > 0)
        {
            mDeltaTalentAttrib[tempMaxTalent] += mRemainPotential;
            mRemainPotential = 0;
        }
		RefreshTalent();
        RefreshBaseAttAdd();
	}

    /// <summary>
    /// Runs on the assignment result message: clears the pending points, reloads the free points
    /// and redraws the talents and attributes.
    /// </summary>
    public void ResetTalentAssign()
    {
        for (int i = 0; i < mDeltaTalentAttrib.Length; i++)
        {
            mDeltaTalentAttrib[i] = 0;
        }

        mRemainPotential = Player.me.GetRemainPotential();
        RefreshTalent();
        RefreshAtt();
    }

    /// <summary>
    /// When reset costs are configured, shows a confirmation that lists them; the dialog carrying
    /// the Key_ResetSkillPoint key is used only when the bag holds every material. Without cost
    /// data the reset request goes straight to the server.
    /// </summary>
    public void ResetTalentPoint()
    {
        FactionSetting.ResetData[] arryResetData;

        if (FactionSetting.Instance.GetResetPotentialData(out arryResetData))
        {
            string strMatDesc = GetResetCostMatDesc(arryResetData);

            if (CheckResetMats(arryResetData))
            {
                UIManager.Instance.ShowMessageBox(string.Format(StringsMgr.GetString("UIPOTENTIALRESET_EN"), strMatDesc), "Key_ResetSkillPoint", eBtnType.Both, "確定", "取消", "提 示");
            }
            else
            {
                UIManager.Instance.ShowMessageBox(string.Format(StringsMgr.GetString("UIPOTENTIALRESET_DEN"), strMatDesc), "", eBtnType.Both, "確定", "取消", "提 示");
            }
        }
        else
        { 
            FightSkillProtocol.ApplyC2SResetPotentialPoint();
        }
    }

    /// <summary>
    /// Joins the count and item name of each cost entry with no separator; entries whose item
    /// cannot be created are left out.
    /// </summary>
    private string GetResetCostMatDesc(FactionSetting.ResetData[] dataList)
    {
        string strRst = string.Empty;

        Item itemData = null;

        foreach (FactionSetting.ResetData data in dataList)
        {
            itemData = Item.CreateItem(data.index);

            if (itemData != null && itemData.info != null)
            {
                strRst = string.Format("{0}{1}", strRst, string.Format("{0}個{1}", data.cost, itemData.info.szName));
            }
        }

        return strRst;
    }

    /// <summary>
    /// True only when the bag count of every material reaches its cost; it stops at the first
    /// shortfall, and an empty list gives true.
    /// </summary>
    private bool CheckResetMats(FactionSetting.ResetData[] dataList)
    {
        bool bHaveMat = true;
        int nItemCnt;

        foreach (FactionSetting.ResetData data in dataList)
        {
            nItemCnt = ItemManager.instance.GetItemNumInBag(data.index);

            bHaveMat = (nItemCnt >= data.cost);

            if (!bHaveMat)
            {
                break;
            }
        }

        return bHaveMat;
    }

	/// <summary>
	/// Sends the four pending counts in talent order; ResetTalentAssign clears the local state when
	/// the result message arrives.
	/// </summary>
	public void ApplyAssignTalent() {
		int strengthNum = mDeltaTalentAttrib[0];
		int dexterityNum = mDeltaTalentAttrib[1];
		int vitalityNum= mDeltaTalentAttrib[2];
		int energyNum = mDeltaTalentAttrib[3];
		ProtocolFuns.SendPotentialAssign(strengthNum,dexterityNum,vitalityNum,energyNum);
	}

	private void DisplayTalentView() {
		float[] rates = new float[4];
		float totalRates = 0f;
		for (int i = 0; i < rates.Length; i++) {
			rates[i] = PlayerSetting.GetTalentRatio((byte)Player.me.GetFactionId(), 1, i);
			totalRates += rates[i];
		}
		string jobName = string.Format("您的職業是[00ffff]{0}[-],推薦加點比例為：", FactionSetting.Instance.GetFactionName((byte)Player.me.GetFactionId()));
        string s_des = "";
		for (int i = 0; i < rates.Length; i++) {
			string entry = string.Format("{0}：[00ff00]{1:00}%[-]", mTalentDes[i], rates[i] / totalRates * 100);
			if (string.IsNullOrEmpty(s_des)) {
				s_des = entry;
			}
			else {
				s_des = string.Format("{0}   {1}", s_des, entry);
			}
		}

        s_des = "";
        int[] curTalents = new int[] {
			Player.me.curStrength,
			Player.me.curDexterity,
			Player.me.curVitality,
			Player.me.curEnergy		
		};
		for (int i = 0; i < curTalents.Length; i++) {
			string entry = string.Format("{0}：[00ff00]{1}[-]", mTalentDes[i], curTalents[i]);
			if (string.IsNullOrEmpty(s_des)) {
				s_des = entry;
			}
			else {
				s_des = string.Format("{0}   {1}", s_des, entry);
			}
		}

        s_des = "";
        int[] baseAtt = new int[6];
        for (int i = 0; i < curTalents.Length; i++)
        {
            if (curTalents[i] > 0)
            {
                for (int j = 0; j < mTalentMapBaseAtt[i].Length; j++)
                {
                    TalentMapBaseAtt mapInfo = mTalentMapBaseAtt[i][j];
                    baseAtt[mapInfo.baseAttIndex] += (int)mapInfo.callBack((byte)Player.me.GetFactionId(), 1, curTalents[i]);
                }
            }
        }
        for (int i = 0; i < mBaseAttInfo.Count; i++)
        {
            string entry = string.Format("{0}：[00ff00]{1}[-]", mBaseAttInfo[i].mAttDes, i == mBaseAttInfo.Count - 1 ? 0 : baseAtt[i]);
            if (string.IsNullOrEmpty(s_des))
            {
                s_des = entry;
            }
            else
            {
                s_des = string.Format("{0}\n{1}", s_des, entry);
            }
        }
        int extra = baseAtt[baseAtt.Length - 1];
        s_des = "";
        for (int i = 0; i < mBaseAttInfo.Count; i++)
        {
            string entry = string.Format("{0}：[00ff00]{1}[-]", m5kxInfo[i].mAttDes, extra);
            if (string.IsNullOrEmpty(s_des))
            {
                s_des = entry;
            }
            else
            {
                s_des = string.Format("{0}\n{1}", s_des, entry);
            }
        }
    }

    /// <summary>
    /// Listeners added here are removed in OnDestroy; InitMap has to run before any preview,
    /// because RefreshBaseAttAdd indexes the map by talent.
    /// </summary>
    void Start() {
        Messenger.AddListener("UpdateRoleAtt", updateRoleAtt);

        Messenger.AddListener("Key_AssignPotentialResult", ResetTalentAssign);
        InitMap();
    }

    void OnDestroy() {
        Messenger.RemoveListener("UpdateRoleAtt", updateRoleAtt);

        Messenger.RemoveListener("Key_AssignPotentialResult", ResetTalentAssign);
    }

    /// <summary>
    /// Redraws attributes and talents on UpdateRoleAtt without touching the pending points.
    /// </summary>
    private void updateRoleAtt() {

        RefreshAtt();
        RefreshTalent();
    }

    /// <summary>
    /// Strength feeds slot 0, dexterity slots 3 and 5, vitality slot 1 and energy slots 2 and 4;
    /// slot 5 is the extra shown on the five-element lines.
    /// </summary>
    private void InitMap() {
        TalentMapBaseAtt[] maptemp = new TalentMapBaseAtt[] { 
            new TalentMapBaseAtt(){baseAttIndex = 0, callBack = PlayerSetting.GetStrength2DamagePhysics },             
        };
        mTalentMapBaseAtt.Add(maptemp);
        maptemp = new TalentMapBaseAtt[] { 
            new TalentMapBaseAtt(){baseAttIndex = 3, callBack = PlayerSetting.GetDexterity2Defence},
            new TalentMapBaseAtt(){baseAttIndex = 5, callBack = PlayerSetting.GetDexterity2AllResist},
        };
        mTalentMapBaseAtt.Add(maptemp);
        maptemp = new TalentMapBaseAtt[] { 
            new TalentMapBaseAtt(){baseAttIndex = 1, callBack = PlayerSetting.GetVitality2Life},
        };
        mTalentMapBaseAtt.Add(maptemp);
        maptemp = new TalentMapBaseAtt[] { 
            new TalentMapBaseAtt(){baseAttIndex = 2, callBack = PlayerSetting.GetEnergy2AttackRate},
            new TalentMapBaseAtt(){baseAttIndex = 4, callBack = PlayerSetting.GetEnergy2DeadlyStrike},
        };
        mTalentMapBaseAtt.Add(maptemp);
    }
}
