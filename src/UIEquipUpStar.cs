/*
 * Drives the equipment star-up panel. RefreshUpStarInfo reads the selected item and redraws
 * everything: the star arc, base attributes with their next-star gain, success rate, failure star
 * range, material and money costs, and the star-reward lines. OnClickEvent dispatches on the
 * clicked object's name prefix. The star-up button sends the enhance request, or opens the
 * exchange or item-search tip when RefreshUpStarInfo recorded a shortfall in mSearchItemInfo.
 * After a request, mCurEquipDevelopItem is kept so RefreshEquip plays the star-up effects on it.
 * Effects load through one static callback that receives this instance as its argument and routes
 * each asset by name.
 */
using System.Collections.Generic;
using Engine;
using ManyMgrs;
using UnityEngine;

public class UIEquipUpStar : UIEquipDevelopEquipBase
{
	public UIPropItem mCurEquip;
	public UISprite[] mStars;
	public UIPropItem[] mUpStarMaterials;
	public UIButton mUpStarBtn;
	public UILabel mUpStarCostLabel;
	public UILabel mUpStarSuccessRate;
	public UILabel mUpStarFailDes;
	public UIGrid mAttGrid;
	public UIEquipUpStarAttItem mUpStarAttItem;

	public UILabel[] mStarRewardDes;
	public UIGrid mStarRewardGrid;
	public GameObject mNoStarRewardObj;
	const string effectABName = "starlvleffect";
	/// <summary>
	/// Tier effects by index; the tier is enhance / 20 - 1, clamped to the last entry.
	/// </summary>
	static string[] effectNames = { "qianghua-bai", "qianghua-lv", "qianghua-lan", "qianghua-zi", "qianghua-cheng", "qianghua-hong"};
	/// <summary>
	/// mUpStarEffect plays on the list item's star, mUpStarEffect1 is its clone for this panel's
	/// star arc, and mUpStarEffect2 plays on the current-equipment icon.
	/// </summary>
	GameObject mUpStarEffect = null;
	GameObject mUpStarEffect1 = null;
	GameObject mUpStarEffect2 = null;
	string mUpStarEffectName = "shenxing";
	string mUpStarEffectName2 = "shenxing2";
	/// <summary>
	/// strLabNum doubles as a shortfall marker: empty means nothing is missing, yinbi means only
	/// money is short, and any other text is the first missing material's count.
	/// </summary>
	private ItmTipInfo mSearchItemInfo;

	List<Item> mUpStarMaterial = new List<Item>();
	/// <summary>
	/// Named ef_ plus its tier index, so the tier can be compared and parsed back when releasing.
	/// </summary>
	private GameObject mCurStarLvlEffect = null;



    /// <summary>
    /// Requests the tier effect for the current item unless the present one already has that tier's
    /// name. Example: enhance 45 gives 45 / 20 - 1 = 1, and enhance 130 gives 6, clamped to 6, then
    /// 5. Enhance below 20 gives -1, which releases and destroys the current effect instead. The
    /// load finishes in EffectResourceLoadCallback, which passes the object to the overload below.
    /// </summary>
    private void SetEquipEffect()
    {
        if (mCurEquip.mItem == null)
           {
            return;
        }

        var star = mCurEquip.mItem.enhance;
        star /= 20;
        if (star >= effectNames.Length)
           {
            star = effectNames.Length;
        }
        star--;

        // Returning here avoids reloading the same tier on every refresh.
        if (mCurStarLvlEffect && mCurStarLvlEffect.name.Equals(string.Format("ef_{0}", star)))
           {
            return;
        }

        if (star >= 0 && star < effectNames.Length)
           {
            var path = Global.getUIEffectPath(effectABName);
            ResourceManager<Object, SimpleGeneralResMgr>.GetInstance().LoadEffect(
                mEquipDevelop, path, effectNames[star], EffectResourceLoadCallback, this);
            return;
        }

        // The release uses the tier stored in the effect's name, because the item's tier may
        // already differ.
        if (mCurStarLvlEffect)
           {
            var ss = mCurStarLvlEffect.name.Split('_');
            if (ss.Length == 2)
               {
                var level = 0;
                if (int.TryParse(ss[1], out level) && level >= 0 && level < effectNames.Length)
                   {
                    var path = Global.getUIEffectPath(effectABName);
                    ResourceManager<Object, SimpleGeneralResMgr>.GetInstance().ReleaseEffect(
                        mEquipDevelop, path, effectNames[level]);
                }
            }
            Destroy(mCurStarLvlEffect);
            mCurStarLvlEffect = null;
        }
    }


	/// <summary>
	/// Takes a loaded tier effect and releases and destroys any current one. It attaches the new
	/// effect to the current-equipment icon at six times scale and draws it one sorting order above
	/// the enclosing panel.
	/// </summary>
	private void SetEquipEffect(GameObject obj)
	{
		if (mCurStarLvlEffect)
		{
			var ss = mCurStarLvlEffect.name.Split('_');
			if(ss.Length == 2)
			{
				int level = 0;
				if (int.TryParse(ss[1], out level) && level >= 0 && level < effectNames.Length)
				{
					var path = Global.getUIEffectPath(effectABName);
					ResourceManager<Object, SimpleGeneralResMgr>.GetInstance().ReleaseEffect(mEquipDevelop, path, effectNames[level]);
				}
			}
			Destroy(mCurStarLvlEffect);
			mCurStarLvlEffect = null;
		}

		var equipTrans = mCurEquip.transform;
		if (mCurEquip.mItem == null)
		{
			return;
		}
		var star = mCurEquip.mItem.enhance;
		star /= 20;
		if (star >= effectNames.Length)
		{
			star = effectNames.Length;
		}
		star--;
		
		// The tier is worked out again here from the current item, so an effect that arrives for
		// another tier is replaced.
		obj.SetActive(true);
		obj.transform.parent = equipTrans;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localScale = Vector3.one * 6;

		var renderer = obj.GetComponent<Renderer>();
		if (renderer)
		{
			var panel = NGUITools.FindInParents<UIPanel>(equipTrans);
			if (panel)
			{
				// One above the panel's order puts the effect's renderer in front of that panel.
				renderer.sortingOrder = panel.sortingOrder + 1;
			}
		}
		
		mCurStarLvlEffect = obj;
		if (!obj.name.Equals(string.Format("ef_{0}", star)))
		{
			SetEquipEffect();
		}
	}

	/// <summary>
	/// Static so it can be handed to the resource manager; arg carries the requesting
	/// UIEquipUpStar. If that instance is missing or destroyed, Unity's null check fails and the
	/// loaded object is destroyed rather than kept.
	/// </summary>
	static void EffectResourceLoadCallback(Object obj, string abName, string resName, object arg)
	{
		var uiEquipDevelopUpStar = arg as UIEquipUpStar;
        if (uiEquipDevelopUpStar)
        {
            if (resName.Equals(uiEquipDevelopUpStar.mUpStarEffectName))
            {
                // The main star-up effect sits under the scroll view's grandparent and stays
                // hidden until PlayEffect. A clone for this panel's own star arc replaces any
                // earlier clone.
                uiEquipDevelopUpStar.mUpStarEffect = obj as GameObject;
                uiEquipDevelopUpStar.mUpStarEffect.transform.parent =
                    uiEquipDevelopUpStar.mEquipDevelop.mEquipDevelopItemScrollView.transform.parent.parent;
                uiEquipDevelopUpStar.mUpStarEffect.transform.localScale = Vector3.one;
                uiEquipDevelopUpStar.mUpStarEffect.SetActive(false);
                for (int i = 0; i < uiEquipDevelopUpStar.mUpStarEffect.transform.childCount; i++)
                {
                    var ps = uiEquipDevelopUpStar.mUpStarEffect.transform.GetChild(i).GetComponent<ParticleSystem>();
                    if (ps)
                    {
                        // Each renderer's own order is raised by the window's start order plus 2;
                        // for example, order 1 with start order 100 becomes 103.
                        ps.GetComponent<Renderer>().sortingOrder +=
                            uiEquipDevelopUpStar.mEquipDevelop.GetInfo().mUIDetailInfo.mStartOrder + 2;
                    }
                }

                UIBase.resetUIParticleSize(uiEquipDevelopUpStar.mUpStarEffect.transform, 1);
                if (uiEquipDevelopUpStar.mUpStarEffect1)
                {
                    Destroy(uiEquipDevelopUpStar.mUpStarEffect1);
                }
                uiEquipDevelopUpStar.mUpStarEffect1 = UIBase.Instantiate(uiEquipDevelopUpStar.mUpStarEffect,
                    uiEquipDevelopUpStar.mStars[0].transform.parent, "effect");
                uiEquipDevelopUpStar.mUpStarEffect1.SetActive(false);
            }
            else if (resName.Equals(uiEquipDevelopUpStar.mUpStarEffectName2))
            {
                // The second effect sits on the current-equipment icon, and its particle and trail
                // renderers get the same order bump.
                uiEquipDevelopUpStar.mUpStarEffect2 = obj as GameObject;
                uiEquipDevelopUpStar.mUpStarEffect2.transform.parent = uiEquipDevelopUpStar.mCurEquip.transform;
                uiEquipDevelopUpStar.mUpStarEffect2.transform.localPosition = Vector3.zero;
                uiEquipDevelopUpStar.mUpStarEffect2.transform.localScale = Vector3.one;
                var pss = uiEquipDevelopUpStar.mUpStarEffect2.GetComponentsInChildren<ParticleSystem>();
                foreach (var ps in pss)
                {
                    ps.GetComponent<Renderer>().sortingOrder +=
                        uiEquipDevelopUpStar.mEquipDevelop.GetInfo().mUIDetailInfo.mStartOrder + 2;
                }
                var tris = uiEquipDevelopUpStar.mUpStarEffect2.GetComponentsInChildren<TrailRenderer>();
                foreach (var tri in tris)
                {
                    tri.GetComponent<Renderer>().sortingOrder +=
                        uiEquipDevelopUpStar.mEquipDevelop.GetInfo().mUIDetailInfo.mStartOrder + 2;
                }
                UIBase.resetUIParticleSize(uiEquipDevelopUpStar.mUpStarEffect2.transform, 1);
                uiEquipDevelopUpStar.mUpStarEffect2.SetActive(false);
            }
            else if (abName.EndsWith(effectABName))
            {
                (obj as GameObject).name = string.Format("ef_{0}", System.Array.IndexOf(effectNames, resName));
                // A tier effect's name becomes ef_ plus its index in effectNames, the form both
                // SetEquipEffect overloads compare and parse.
                uiEquipDevelopUpStar.SetEquipEffect(obj as GameObject);
            }
        }
        else
        {
            // No live panel can take the object.
            Destroy(obj);
        }
    }
    private void OnDisable()
	{
		ReleaseLock();
	}

	/// <summary>
	/// Dispatches on the text before the first underscore of the clicked object's name. For prop_N
	/// slots, N indexes mUpStarMaterial, which is filled in the same order the slots are named.
	/// </summary>
	public void OnClickEvent(GameObject obj)
	{
		var split = obj.name.Split('_');
		var prefix = split[0];
		if (prefix.Equals("upstarBtn"))
		{
			// mCanClick is cleared once a request is sent, which blocks repeat requests from here
			// until it is set again.
			if (mEquipDevelop.CurSelectItem && mCanClick)
			{
				// A non-empty strLabNum means RefreshUpStarInfo found a shortfall, so a tip opens
				// instead of a request.
				if (mSearchItemInfo != null && mSearchItemInfo.strLabNum != string.Empty)
				{
					if(mSearchItemInfo.strLabNum == "yinbi")
					{
							var item = ItemManager.instance.GetItemByID(mEquipDevelop.CurSelectItem.ItemId);
							// The exchange is offered for the full money cost of the next star,
							// enhance + 1.
							var info = ItemSetting.GetEquipStarInfo(item.index.nDetailType, item.enhance + 1);
							if (info != null)
							{
								UIManager.Instance.ShowDirectExchange(eCurrencyType.EC_TYPE_YINBI, info.mNeedBindMoneyNum);
							}
					} else {
						UIManager.Instance.ShowSearchItemTip(mSearchItemInfo.mItem);
					}
				}
				else
				{
					// With nothing missing, the request is sent, and the item is kept so the
					// following RefreshEquip plays effects on it.
					PlayerItem.ApplyEnhance(eRewardType.REWARD_Type_Yinbi, mEquipDevelop.CurSelectItem.ItemId, 0);
					mCanClick = false;
					mCurEquipDevelopItem = mEquipDevelop.CurSelectItem;
				}
			}
		}
		else if (prefix.Equals("prop"))
		{
			var i = int.Parse(split[1]);
			if (mUpStarMaterial.Count > i)
			{
				UIManager.Instance.ShowTips(mUpStarMaterial[i]);
			}
		}
		else if (prefix.Equals("curEquip"))
		{
			UIManager.Instance.ShowTips(ItemManager.instance.GetItemByID(mEquipDevelop.CurSelectItem.ItemId));
		}
		else if (prefix.Equals("upstarAwardBtn"))
		{
			UIManager.Instance.OpenUI("UIAwardMagicTips", new UIAwardMagicTipsData(AwardMagicType.UpStar), "");
		}
		else if (prefix.Equals("upstarEffectBtn"))
		{
			UIManager.Instance.OpenUI("UIAwardMagicTips", new UIAwardMagicTipsData(AwardMagicType.UpStarEffect), "");
		}
	}

	/// <summary>
	/// Requests each star-up effect only while its field is still empty; both results arrive in
	/// EffectResourceLoadCallback, sorted by resource name.
	/// </summary>
	void LoadEffect()
	{
		if (!mUpStarEffect)
		{
			var path = Global.getUIEffectPath(mUpStarEffectName);
			ResourceManager<Object, SimpleGeneralResMgr>.GetInstance()
				.LoadEffect(mEquipDevelop, path, mUpStarEffectName, EffectResourceLoadCallback, this);
		}

		if (!mUpStarEffect2)
		{
			var path = Global.getUIEffectPath(mUpStarEffectName);
			ResourceManager<Object, SimpleGeneralResMgr>.GetInstance().LoadEffect(
				mEquipDevelop, path, mUpStarEffectName2, EffectResourceLoadCallback, this);
		}
	}
	
	/// <summary>
	/// After a request, plays the three effects at the newest star. The star index is (enhance - 1)
	/// modulo the star count: enhance 7 with 5 stars gives 1, while enhance 0 gives -1 because the
	/// C# remainder keeps the sign, and nothing plays. With no pending item, all three effects are
	/// hidden.
	/// </summary>
	public override void RefreshEquip()
	{
		LoadEffect();
		if (mCurEquipDevelopItem)
        {
            var item = ItemManager.instance.GetItemByID(mCurEquipDevelopItem.ItemId);
            var stars = (mCurEquipDevelopItem as UIEquipDevelopEquipItem).mStars;
            var cs = (item.enhance - 1) % stars.Length;
            if (cs >= 0)
               {
                PlayEffect(mUpStarEffect, (mCurEquipDevelopItem as UIEquipDevelopEquipItem).mStars[cs].transform);
                cs = (item.enhance - 1) % mStars.Length;
                PlayEffect(mUpStarEffect1, mStars[cs].transform);
                PlayEffect(mUpStarEffect2, mCurEquip.transform);
                ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().PlayUIAudio(4008);
            }
        }
        else
           {
            if (mUpStarEffect)
               {
                mUpStarEffect.SetActive(false);
            }

            if (mUpStarEffect1)
               {
                mUpStarEffect1.SetActive(false);
            }

            if (mUpStarEffect2)
               {
                mUpStarEffect2.SetActive(false);
            }
        }
        base.RefreshEquip();
        RefreshUpStarInfo();
    }
    /// <summary>
    /// Turning the effect off and on restarts it under its new parent even if it was already
    /// showing.
    /// </summary>
    void PlayEffect(GameObject effect, Transform parent)
	{
		if (effect && parent)
		{
			effect.transform.parent = parent;
			effect.transform.localPosition = Vector3.zero;
			effect.SetActive(false);
			effect.SetActive(true);
		}
	}

	/// <summary>
	/// Rebuilds the panel from the selected item. With no selection, the star rewards switch to the
	/// empty view and every attribute row is hidden.
	/// </summary>
	public void RefreshUpStarInfo()
	{
		SetSelectItemVisible();

		List<string> attNames = new List<string>();
		List<int> attValue = new List<int>();
		List<int> addValue = new List<int>();
		if (mEquipDevelop.CurSelectItem)
		{
			// Built once and reused; only the shortfall fields change per refresh.
			if (mSearchItemInfo == null)
			{
				mSearchItemInfo = new ItmTipInfo();
				mSearchItemInfo.titleStr = "提 示";
				mSearchItemInfo.content = string.Format("升星所需要的材料不足,點擊道具可以查找。");
				mSearchItemInfo.type = eBtnType.Single;
				mSearchItemInfo.okBtnStr = "關 閉";
			}

			// Cleared on each refresh so a shortfall from an earlier item or star cannot linger.
			mSearchItemInfo.strLabNum = string.Empty;

			Item item = ItemManager.instance.GetItemByID(mEquipDevelop.CurSelectItem.ItemId);
			ItemSetting.EquipStarInfo starInfo = ItemSetting.GetEquipStarInfo(item.index.nDetailType, item.enhance + 1);
			mCurEquip.Init(item, 0, 1);
			ItemManager.SetStar(mStars, item.enhance, item.info.nEnhanceLimit);
			SetEquipEffect();
			// Stars come in groups of 5; an exact multiple such as enhance 10 counts as group 1
			// with v = 5, not group 2 with none.
			int lv = 5;
			int lastStarLv = item.enhance / lv;
			int v = item.enhance % lv;
			int iFill = item.info.nEnhanceLimit % lv;
			if (item.enhance != 0 && v == 0)
			{
				lastStarLv--;
				v = lv;
			}
			// Usually 10 stars are laid out. When the next group reaches the limit, only the
			// limit's remainder is used: enhance 28 with limit 28 gives lastStarLv 5, and 30 >=
			// 28, so 28 % 5 = 3 stars. A limit that is a multiple of 5 keeps 10.
			int starCount = (lastStarLv + 1) * lv >= item.info.nEnhanceLimit ? iFill == 0 ? 10 : iFill : 10;
			for (int i = 0; i < starCount; i++)
			{
				// Stars sit 26 degrees apart, centred on the top: with 10 stars b runs from -117
				// to 117, on a radius of 150.
				int b = i * 26 - (starCount - 1) * 13;
				var angle = Mathf.Deg2Rad * b;
				mStars[i].transform.localPosition = new Vector3((int)(Mathf.Sin(angle) * 150), (int)(Mathf.Cos(angle) * 150));
				mStars[i].transform.localRotation = Quaternion.AngleAxis(b, Vector3.back);
			}

			// Names are the text before the first space of each line of the stripped
			// base-attribute text. Values come from baseAtt at the same line index, so line i must
			// match baseAtt[i].
			string desc = NGUIText.StripSymbols(UIEquipTips.baseAtt(item));
			var ss = desc.Split('\n');
			for (int i = 0; i < ss.Length; i++)
			{
				if(string.IsNullOrEmpty(ss[i]) == false)
				{
					var j = ss[i].IndexOf(' ');
					if (j > 0)
					{
						attNames.Add(ss[i].Substring(0, j));
						attValue.Add(item.baseAtt[i].value[0]);
					}
				}
			}

			// At the star limit, or with no data for the next star, the panel shows the max-star
			// text, blanks every material slot and hides the cost.
			if (starInfo == null || item.enhance >= (item.info as ItemSetting.BASICPROP_EQUIPMENT).nEnhanceLimit)
               {
                mUpStarFailDes.gameObject.SetActive(false);
				mUpStarSuccessRate.text = string.Format("[69ff55]{0}[-]", StringsMgr.GetString("UIEquipDevelop_StarUp2"));

				ClearMaterialItem(0);
				var prop = mUpStarMaterials[0];
				prop.mNumLabel.text = "[aaaaaa]無[-]";
				prop.mCDSpr.width = 58;
				mUpStarCostLabel.gameObject.SetActive(false);
			}
			else
			{
				Item next = ItemSetting.CreateItem(item.index);
				next.enhance = item.enhance + 1;
				next.SetBattlePoint();
				next.baseAtt = item.CopyBaseAtt();
				ItemSetting.BASICPROP_EQUIPMENT el = item.info as ItemSetting.BASICPROP_EQUIPMENT;
				for (int i = 0; i < item.baseAtt.Length; i++)
				{
					// Each gain is the growth table's minimum at the next star minus the current
					// one; for example, 46 - 40 = 6.
					int curMin = ItemSetting.GetGrowthValue(el.aryBasic[i].growID, item.enhance).nMin;
					int nextMin = ItemSetting.GetGrowthValue(el.aryBasic[i].growID, item.enhance + 1).nMin;
					int growth = nextMin - curMin;
					addValue.Add(growth);

				}

				mUpStarSuccessRate.text = string.Format(StringsMgr.GetString("UIEquipDevelop_StarUp1"), starInfo.mSuccessRate);
                // A negative mFailureMinStar selects a separate failure text instead of a star
                // range.
                if (starInfo.mFailureMinStar < 0)
                   {
                    mUpStarFailDes.text = StringsMgr.GetString("UIEquipDevelop_StarUp4");
                }
                else
                   {
                    string stardesc;
                    // Star counts are shown as group and count within the group: 7 becomes
                    // <star2>x2, 10 becomes <star2>x5, and 5 becomes <star1>x5.
                    if (starInfo.mFailureMinStar == starInfo.mFailureMaxStar)
                       {
                        stardesc = string.Format(
                            "<star{0}>x{1}",
                            starInfo.mFailureMinStar % 5 == 0 ?
                                starInfo.mFailureMinStar / 5 : starInfo.mFailureMinStar / 5 + 1,
                            starInfo.mFailureMinStar % 5 == 0 ? 5 : starInfo.mFailureMinStar % 5);
                    }
                    else
                       {
                        stardesc = string.Format(
                            "<star{0}>x {1} --<star{2}>x {3}",
                            starInfo.mFailureMinStar % 5 == 0 ?
                                starInfo.mFailureMinStar / 5 : starInfo.mFailureMinStar / 5 + 1,
                            starInfo.mFailureMinStar % 5 == 0 ? 5 : starInfo.mFailureMinStar % 5,
                            starInfo.mFailureMaxStar % 5 == 0 ?
                                starInfo.mFailureMaxStar / 5 : starInfo.mFailureMaxStar / 5 + 1,
                            starInfo.mFailureMaxStar % 5 == 0 ? 5 : starInfo.mFailureMaxStar % 5);
                    }
                    mUpStarFailDes.text = string.Format(StringsMgr.GetString("UIEquipDevelop_StarUp5"), stardesc);
                }

                mUpStarFailDes.gameObject.SetActive(true);
				// Refilled in slot order so OnClickEvent can map prop_N back to its item.
				mUpStarMaterial.Clear();
				var upable = true;
				for (int i = 0; i < starInfo.mMaterials.Count; i++)
				{
					var kv = starInfo.mMaterials[i];
					var needItem = ItemSetting.CreateItem(kv.itemIndex);
					UIPropItem prop = mUpStarMaterials[i];
					prop.name = string.Format("prop_{0}", i);
					UIPropItem.setIcon(prop.mIcon, needItem.info.szIconImage);
					UIPropItem.setIconBg(prop.mQltBg, needItem.info.mPropQuality, true, prop);
					mUpStarMaterial.Add(needItem);
					int bhave = ItemManager.instance.GetItemNumInBag(starInfo.mMaterials[i].itemIndex);
					var nedd = starInfo.mMaterials[i].materialNum;
					prop.mNumLabel.text = string.Format("{2}{0}[-]/{1}",
													 bhave,
													 nedd,
													 (bhave < starInfo.mMaterials[i].materialNum ? "[ff0000]" : "[32ff00]"));
					// The label background widens with the digit count: 12 owned of 5 needed is 3
					// digits, so 3 * 12 + 50 = 86.
					prop.mCDSpr.width = ((bhave.ToString().Length) + (nedd.ToString().Length)) * 12 + 50;
					// Only the first missing material is recorded for the search tip.
					if(upable)
					{
						upable = bhave >= starInfo.mMaterials[i].materialNum;
						if (!upable)
						{
							mSearchItemInfo.mItem = starInfo.mMaterials[i].itemIndex;
							mSearchItemInfo.strLabNum = string.Format("[ff0000]{0}[-][969696]/{1}[-]", bhave, nedd);
						}
					}
					prop.GetComponent<UIButton>().isEnabled = true;
				}
				// Slots past the material count are blanked.
				ClearMaterialItem(starInfo.mMaterials.Count);

				if (starInfo.mNeedBindMoneyNum > 0)
				{
					// If money is short and no material is missing, the yinbi marker makes the
					// star-up button open the exchange instead.
					int yinbi = Player.me.mTaskValue.GetTaskValueEx((uint) GameDefine.TASKVALUE_BINDMONEY);
					var str = yinbi >= starInfo.mNeedBindMoneyNum ? "{0}{1}" : "[ff0000]{0}{1}[-]";
					if (yinbi < starInfo.mNeedBindMoneyNum)
					{
						if (mSearchItemInfo.strLabNum ==string.Empty)
						{
							mSearchItemInfo.strLabNum = "yinbi";
						}
					}
					mUpStarCostLabel.text = string.Format(str, UIHelper.GetMoneyLableSprite(eRewardType.REWARD_Type_Yinbi), starInfo.mNeedBindMoneyNum);
				}
				else
				{
					mUpStarCostLabel.text = "";
				}
				mUpStarCostLabel.gameObject.SetActive(true);
			}

            // Slot 1 then gets fixed text and width 58 in both branches, over anything written
            // there above.
            var ns = mUpStarMaterials[1];
			ns.mNumLabel.text = "鎖";
			ns.mCDSpr.width = 58;

			SetStarAttItem(item);
		}
		else
		{
			SetStarAttItem(null);
		}

		SetAttItem(attNames, attValue, addValue);
	}



    /// <summary>
    /// Shows at most two star-reward entries: the last one reached and the next one. Example with
    /// nTimes 5, 10, 15: at enhance 7, the first unreached entry is index 1, so entries 0 and 1
    /// show. At enhance 3 it is index 0, so entries 0 and 1 show. At enhance 20 none is unreached,
    /// so entries 1 and 2 show.
    /// </summary>
    private void SetStarAttItem(Item item)
    {
        if (item != null && item.enhanceAtt != null && item.enhanceAtt.Length > 0)
           {
            var starAtt = new List<string>();

            var index = -1;
            for (var i = 0; i < item.enhanceAtt.Length; i++)
            {
                var ea = item.enhanceAtt[i];
                if (ea.nTimes > item.enhance)
                {
                    index = i;
                    break;
                }
            }

            // Stepping back one includes the last reached entry before the first unreached one.
            if (index > 0)
               {
                index--;
            }
            else if (index < 0)
               {
                // With every entry reached, the last two are shown, or just entry 0 if there is
                // only one.
                index = item.enhanceAtt.Length - 2;
                index = index < 0 ? 0 : index;
            }

            var enghanceMin = index + 2;
            enghanceMin = Mathf.Min(item.enhanceAtt.Length, enghanceMin);

            for (; index < enghanceMin; index++)
            {
                string desc = UIHelper.GetMagicDesc(item.enhanceAtt[index].sMagicAttrib, false);
                string color = string.Empty;
                desc = NGUIText.StripSymbols(desc);
                // Unreached entries are grey. Reached ones are split at the first space into name
                // and value, coloured separately.
                if (item.enhanceAtt[index].nTimes > item.enhance)
                {
                    color = "[777777]";
                }
                else
                {
                    color = "[572508]";
                    var ss = desc.Split(' ');
                    desc = string.Format("[572508]{0}[-] [00ff00]{1}[-]", ss[0], ss.Length > 1 ? ss[1] : string.Empty);
                }

                int num = 0;
                int lv = 0;        
                // Converts the entry's nTimes into the star group and count drawn before its text.
                ItemManager.GetStarInfo(item.enhanceAtt[index].nTimes, out lv, out num);
                desc = string.Format("{0}<star{1}>x{2}  {3}[-]", color, lv, num, desc);
                starAtt.Add(desc);
            }

            // Labels past the entries found are emptied and their parents hidden.
            for (var i = 0; i < mStarRewardDes.Length; i++)
               {
                if (i >= starAtt.Count)
                   {
                    mStarRewardDes[i].text = string.Empty;
                    mStarRewardDes[i].transform.parent.gameObject.SetActive(false);
                }
                else
                   {
                    mStarRewardDes[i].text = starAtt[i];
                    mStarRewardDes[i].transform.parent.gameObject.SetActive(true);
                }
            }

            mStarRewardGrid.gameObject.SetActive(true);
			mNoStarRewardObj.SetActive(false);
            mStarRewardGrid.Reposition();
        }
        else
           {
            mStarRewardGrid.gameObject.SetActive(false);
			mNoStarRewardObj.SetActive(true);
		}
	}

	/// <summary>
	/// Blanks every slot from start to the end and disables its button.
	/// </summary>
	void ClearMaterialItem(int start)
	{
		for (; start < mUpStarMaterials.Length; start++)
		{
			mUpStarMaterials[start].mIcon.atlas = null;
			UIPropItem.setIconBg(mUpStarMaterials[start].mQltBg, PropQuality.Null, true, mUpStarMaterials[start]);
			mUpStarMaterials[start].mNumLabel.text = "";
			mUpStarMaterials[start].GetComponent<UIButton>().isEnabled = false;
		}
	}

	/// <summary>
	/// Reuses grid children in order and clones mUpStarAttItem when they run out. The count is read
	/// before cloning, so the closing loop hides only unused original children. If the name and
	/// value counts differ, no row is filled and all original rows are hidden.
	/// </summary>
	void SetAttItem(List<string> attNames, List<int> attValue, List<int> addValue)
	{
		int cur = 0;
		int count = mAttGrid.transform.childCount;
		if (attNames.Count == attValue.Count)
		{
			for (int i = 0; i < attNames.Count; i++)
			{
				UIEquipUpStarAttItem itemTemp = null;
				if (cur < count)
				{
					itemTemp = mAttGrid.transform.GetChild(cur++).GetComponent<UIEquipUpStarAttItem>();
					itemTemp.gameObject.SetActive(true);
				}
				else
				{
					itemTemp = UIBase.Instantiate(mUpStarAttItem.gameObject, mAttGrid.transform, "").GetComponent<UIEquipUpStarAttItem>();
				}
				itemTemp.mAttName.text = string.Format("[232323]{0}[-]", attNames[i]);
				itemTemp.mAttNowValue.text = string.Format("[ff5900]{0}[-]", attValue[i]);
				// Rows without a matching gain hide the gain marker, as at the star limit where
				// addValue stays empty.
				if (addValue.Count > i)
				{
					itemTemp.mUpObj.SetActive(true);
					itemTemp.mAttAddValue.text = string.Format("[00ff00]{0}[-]", addValue[i]);
				}
				else
				{
					itemTemp.mUpObj.SetActive(false);
				}
			}
		}
		while (cur < count)
		{
			mAttGrid.transform.GetChild(cur++).gameObject.SetActive(false);
		}
		mAttGrid.Reposition();
	}
}
