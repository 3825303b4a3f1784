/*
 * Shows the god equipment activation window: a progress bar of the active value against
 * MaxGodEquipActiveValue, daily train counts limited by VIP level, reward slots on a roll wheel,
 * and the model. Below the maximum, the train button starts a roll. StartAnim sends the roll start
 * request, OnSetRollId records which slot the Key_GodEquipmentRollId message named, and Update
 * spins the Indicator through accelerate, cruise and brake states until it rests on that slot,
 * after which EndAnim sends the roll end request. At the maximum, the same button sends the
 * activate request. Task value messages refresh the bar and counts, and a level change closes the
 * window.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIGodEquipmentOpen : UIBase
{
	private const string ExpEffectResName = "UI_jing_yan_tiao";

	/// <summary>
	/// Rotation speed in turns per second. It rises from 1 to 3 while accelerating and falls toward
	/// 0.01 while braking.
	/// </summary>
	private float mAnimFactor = 1f;

	/// <summary>
	/// Fill currently drawn. The value -1 marks that nothing has been shown yet, so the first
	/// RefreshProgressBar sets the bar directly instead of animating.
	/// </summary>
	private float mCurExpFillMount = -1f;

	/// <summary>
	/// Target fill that Update moves mCurExpFillMount toward.
	/// </summary>
	private float mNextExpFillMount;

	public UIAddModelWithEffect ModelLoader;

	public UITexture ModelTex;

	public UILabel ModelNameLabel;

	public UISprite ProgressBar;

	public UILabel ProgressLabel;

	public UIMainGeneralItem[] RewardItems;

	public GameObject Indicator;

	public UILabel VipDesLabel;

	public UILabel TodayTrainCountLabel;

	public UIButton AddTrainCountBtn;

	public UIButton TrainBtn;

	public UILabel TrainBtnLabel;

	private GameObject mExpEffect;

	/// <summary>
	/// 0 idle, 1 accelerating, 2 spinning at full speed until a result can be reached, 3 braking.
	/// </summary>
	private int mAnimState;

	/// <summary>
	/// Index into GodRollSettingData of the rolled entry; it is -1 until a roll id arrives.
	/// </summary>
	private int mSelectIndex;

	private float mAnimDurtime;

	/// <summary>
	/// Degrees of clockwise spin left for braking. It is set to 1600 at start and used up in state
	/// 3.
	/// </summary>
	private float mEndRotateLength;

	public override void OpenWindow(UIFont font, UIInfo info)
	{
		base.OpenWindow(font, info);
		Messenger<int>.AddListener("Key_GodEquipmentRollId", new Callback<int>(this.OnSetRollId));
		Messenger<int, int>.AddListener("Key_TaskValueChange", new Callback<int, int>(this.OnTaskValueChange));
		// Each reward slot gets a prop item scaled to 0.8 and stored in mExtObj, which Start later
		// reads to initialise it.
		for (int i = 0; i < this.RewardItems.Length; i++)
		{
			UIMainGeneralItem rewardItem = this.RewardItems[i];
			UIPropItem propItem = UIPropItemMgr.Instance.GetPropItem(this, rewardItem.transform, Vector3.zero, string.Empty, "NGUI", false);
			propItem.FastSetClickDefault(null);
			rewardItem.mExtObj = propItem.gameObject;
			rewardItem.mExtObj.transform.localScale = Vector3.one * 0.8f;
		}
		this.RefreshProgressBar();
		this.RefreshCountInfo();
		this.LoadEffect();
	}

	private void Start()
	{
		int i = 0;
		List<GodEquipmentManager.RollData> godRollSettingData = Singleton<GodEquipmentManager>.Instance.GodRollSettingData;
		// A count mismatch is logged, and only as many slots as both lists have are filled.
		if (godRollSettingData.Count != this.RewardItems.Length)
		{
			Debug.LogErrorFormat("god roll item count({0}),but need {1}", new object[]
			{
				godRollSettingData.Count,
				this.RewardItems.Length
			});
		}
		while (i < godRollSettingData.Count && i < this.RewardItems.Length)
		{
			UIMainGeneralItem rewardItem = this.RewardItems[i];
			UIPropItem propItem = rewardItem.mExtObj.GetComponent<UIPropItem>();
			// Only the first reward of each roll entry is shown.
			propItem.Init(godRollSettingData[i].Rewards[0], 2u, 0, true);
			rewardItem.mDes.text = string.Format("覺醒+{0}", godRollSettingData[i].DisplayValue);
			i++;
		}
		this.LoadModel();
	}

	public override void CloseWindow()
	{
		base.CloseWindow();
		this.ModelLoader.ReleaseModelAndEffect();
		Messenger<int>.RemoveListener("Key_GodEquipmentRollId", new Callback<int>(this.OnSetRollId));
		Messenger<int, int>.RemoveListener("Key_TaskValueChange", new Callback<int, int>(this.OnTaskValueChange));
	}

	public override void OnClickEvent(GameObject obj)
	{
		string[] nameParts = obj.name.Split(new char[]
		{
			'_'
		});
		string buttonName = nameParts[0];
		// Only trainBtn and addTrainCountBtn act; addTrainCountBtn falls through to the VIP top-up
		// prompt.
		if (buttonName != null)
		{
			if (!(buttonName == "trainBtn"))
			{
				if (!(buttonName == "addTrainCountBtn"))
				{
					return;
				}
			}
			else
			{
				if (this.GetActiveValue() < ConstDefineMgr.Instance.MaxGodEquipActiveValue)
				{
					this.StartAnim();
				}
				else
				{
					Singleton<GodEquipmentManager>.Instance.C2SActiveGodEquipment();
				}
				return;
			}
			UIManager.Instance.ShowEcNumNotEnough(eCurrencyType.EC_TYPE_XIANYU, "Vip不足，是否前往儲值？");
			return;
		}
	}

	private void LoadEffect()
	{
		string path = Global.getUIEffectPath(string.Format("exp/{0}", "UI_jing_yan_tiao"));
		ResourceManager<UnityEngine.Object, ManyMgrs.SimpleGeneralResMgr>.GetInstance().LoadEffect(this, path, "UI_jing_yan_tiao", new ResourceLoadCallback(UIGodEquipmentOpen.EffectResourceLoadCallback), this);
	}

	private static void EffectResourceLoadCallback(UnityEngine.Object obj, string abName, string resName, object arg)
	{
		// arg is the window that asked for the load. If that window no longer exists, the loaded
		// object is destroyed instead.
		UIGodEquipmentOpen window = arg as UIGodEquipmentOpen;
		if (window)
		{
			GameObject effectObj = obj as GameObject;
			// Parenting to the progress bar lets Update place the effect by local x along the
			// fill; it stays hidden until the fill animates.
			effectObj.transform.parent = window.ProgressBar.transform;
			window.mExpEffect = effectObj;
			effectObj.transform.localScale = Vector3.one;
			effectObj.SetActive(false);
			UIPanel panel = NGUITools.FindInParents<UIPanel>(effectObj);
			for (int i = 0; i < effectObj.transform.childCount; i++)
			{
				ParticleSystem particle = effectObj.transform.GetChild(i).GetComponent<ParticleSystem>();
				if (particle)
				{
					// Each child particle's sorting order is raised by the panel's order plus 2 so
					// it draws over the panel.
					particle.GetComponent<Renderer>().sortingOrder += panel.sortingOrder + 2;
				}
			}
			UIBase.resetUIParticleSize(effectObj.transform, 1f);
		}
		else
		{
			UnityEngine.Object.Destroy(obj);
		}
	}

	private void OnTaskValueChange(int nGroupId, int nTaskId)
	{
		// Only this group's tasks matter. An active value change refreshes the bar and counts, a
		// train count change refreshes the counts, and a level change closes the window.
		if (nGroupId == GodEquipmentManager.GroupId)
		{
			if (nTaskId == GodEquipmentManager.GodEquipmentActiveValueTaskId)
			{
				this.RefreshProgressBar();
				this.RefreshCountInfo();
			}
			else if (nTaskId == GodEquipmentManager.GodEquipmentTrainCountTaskId)
			{
				this.RefreshCountInfo();
			}
			else if (nTaskId == GodEquipmentManager.GodEquipmentLvlTaskId)
			{
				base.Close();
			}
		}
	}

	private int GetActiveValue()
	{
		return Player.me.GetTaskValue(GodEquipmentManager.GroupId, GodEquipmentManager.GodEquipmentActiveValueTaskId);
	}

	public static int GetUsedTrainCount()
	{
		return Player.me.GetTaskValue(GodEquipmentManager.GroupId, GodEquipmentManager.GodEquipmentTrainCountTaskId);
	}

	private void RefreshProgressBar()
	{
		// Fill is the active value over the maximum, clamped to 0..1; for example, 30 of 120 gives
		// 0.25. Only the target is set here, and after the first call Update animates toward it.
		this.mNextExpFillMount = Mathf.Clamp01((float)this.GetActiveValue() / ConstDefineMgr.Instance.MaxGodEquipActiveValue);
		this.ProgressLabel.text = string.Format("{0}/{1}", this.GetActiveValue(), ConstDefineMgr.Instance.MaxGodEquipActiveValue);
		if (this.mCurExpFillMount < 0f)
		{
			this.ProgressBar.fillAmount = this.mNextExpFillMount;
			this.mCurExpFillMount = this.mNextExpFillMount;
		}
	}

	private void RefreshCountInfo()
	{
		int vipBuyNum = VipManager.Instance.GetVipBuyNum(16, Player.me.curVipLevel);
		int usedTrainCount = UIGodEquipmentOpen.GetUsedTrainCount();
		// Remaining count is the VIP allowance minus the count used; for example, an allowance of
		// 3 with 1 used shows 2/3.
		this.TodayTrainCountLabel.text = string.Format("今日可培養次數:{0}/{1}", vipBuyNum - usedTrainCount, vipBuyNum);
		int addCountVip = this.GetAddCountVip();
		// When no higher VIP level gives more counts, the VIP hint and the add-count button are
		// hidden.
		if (addCountVip > 0)
		{
			this.VipDesLabel.text = string.Format("Vip{0}每日可額外獲得1次培養機會", addCountVip);
		}
		else
		{
			this.VipDesLabel.gameObject.SetActive(false);
			this.AddTrainCountBtn.gameObject.SetActive(false);
		}
		// At the maximum active value the button is enabled and relabelled. Otherwise it needs at
		// least one remaining count.
		if (this.GetActiveValue() >= ConstDefineMgr.Instance.MaxGodEquipActiveValue)
		{
			this.TrainBtn.isEnabled = true;
			this.TrainBtnLabel.text = "啟動神器";
		}
		else
		{
			this.TrainBtn.isEnabled = (vipBuyNum > usedTrainCount);
		}
	}

	private int GetAddCountVip()
	{
		int vipLevel = -1;
		int vipBuyNum = VipManager.Instance.GetVipBuyNum(16, Player.me.curVipLevel);
		int maxVipLevel = VipManager.Instance.GetMaxVipLevel();
		// Searches upward from the next VIP level for the first level whose allowance exceeds the
		// current one, returning -1 if none is found below GetMaxVipLevel. Example: at level 2
		// with allowance 1, where levels 3 and 4 give 1 and 2, it returns 4.
		for (int i = Player.me.curVipLevel + 1; i < maxVipLevel; i++)
		{
			int levelBuyNum = VipManager.Instance.GetVipBuyNum(16, i);
			if (levelBuyNum > vipBuyNum)
			{
				vipLevel = i;
				break;
			}
		}
		return vipLevel;
	}

	private void StartAnim()
	{
		// Guarded by state 0 so clicks during a spin do nothing. The train button stays disabled
		// until a later RefreshCountInfo sets it again.
		if (this.mAnimState == 0)
		{
			this.mAnimState = 1;
			this.mAnimFactor = 1f;
			this.mAnimDurtime = 0f;
			this.mSelectIndex = -1;
			this.mEndRotateLength = 1600f;
			this.TrainBtn.isEnabled = false;
			Singleton<GodEquipmentManager>.Instance.C2SActiveValueRollStart();
		}
	}

	private void EndAnim()
	{
		if (this.mAnimState != 0)
		{
			this.mAnimState = 0;
			// State is cleared first, so the end request goes out once per spin.
			Singleton<GodEquipmentManager>.Instance.C2SActiveValueRollEnd();
		}
	}

	private void OnSetRollId(int id)
	{
		List<GodEquipmentManager.RollData> godRollSettingData = Singleton<GodEquipmentManager>.Instance.GodRollSettingData;
		// An id with no matching entry leaves mSelectIndex unchanged.
		for (int i = 0; i < godRollSettingData.Count; i++)
		{
			if (godRollSettingData[i].Id == id)
			{
				this.mSelectIndex = i;
				return;
			}
		}
	}

	private ItemSetting.BPT_RANGE GetSelIndexRange()
	{
		// Each slot accepts 30 degrees centred on index times 45; for example, index 2 accepts 75
		// to 105, and index 0 accepts -15 to 15.
		return new ItemSetting.BPT_RANGE
		{
			nMin = this.mSelectIndex * 45 - 15,
			nMax = this.mSelectIndex * 45 + 15
		};
	}

	private void Update()
	{
		if (this.mAnimState == 1)
		{
			// Rotation is clockwise at 360 times mAnimFactor degrees per second. The factor grows
			// by one per second, so acceleration lasts two seconds before capping at 3.
			this.Indicator.transform.Rotate(0f, 0f, -360f * Time.deltaTime * this.mAnimFactor);
			this.mAnimFactor += Time.deltaTime;
			if (this.mAnimFactor > 3f)
			{
				this.mAnimState = 2;
				this.mAnimFactor = 3f;
			}
		}
		else if (this.mAnimState == 2)
		{
			this.Indicator.transform.Rotate(0f, 0f, -360f * Time.deltaTime * this.mAnimFactor);
			this.mAnimDurtime += Time.deltaTime;
			// Braking may begin only after a full second at top speed and once a roll result is
			// known.
			if (this.mAnimDurtime > 1f && this.mSelectIndex >= 0)
			{
				// Braking covers exactly 1600 more degrees clockwise (160 modulo 360), so angle
				// becomes the clockwise offset from zero where the indicator will stop. Example: z
				// of 100 gives -60, which is flipped to 60 and falls inside index 1's range of 30
				// to 60.
				float angle = this.Indicator.transform.localRotation.eulerAngles.z - this.mEndRotateLength % 360f;
				if (angle < 0f)
				{
					angle = -angle;
				}
				else if (angle > 0f)
				{
					angle = 360f - angle;
				}
				// Offsets of 337.5 and above become negative, so stops just short of zero can
				// match index 0's range.
				if (angle >= 337.5f)
				{
					angle -= 360f;
				}
				ItemSetting.BPT_RANGE selIndexRange = this.GetSelIndexRange();
				if (angle >= selIndexRange.nMin && angle <= selIndexRange.nMax)
				{
					this.mAnimState = 3;
				}
			}
		}
		else if (this.mAnimState == 3)
		{
			// The factor drops by one per second to a floor of 0.01 so the indicator keeps moving.
			// Each step is clamped to what remains, so the total is exactly 1600 degrees.
			this.mAnimFactor -= Time.deltaTime;
			this.mAnimFactor = ((this.mAnimFactor <= 0.01f) ? 0.01f : this.mAnimFactor);
			float step = 360f * Time.deltaTime * this.mAnimFactor;
			step = ((step <= this.mEndRotateLength) ? step : this.mEndRotateLength);
			this.Indicator.transform.Rotate(0f, 0f, -step);
			this.mEndRotateLength -= step;
			if (this.mEndRotateLength <= 0f)
			{
				this.EndAnim();
			}
		}
		// Fill moves at 0.33 per second. If the target is below the current fill, the bar first
		// fills to 1, then restarts from one step and climbs to the target; for example, going
		// from 0.8 to 0.2 rises to 1 and then from 0 to 0.2.
		if (this.mCurExpFillMount != this.mNextExpFillMount)
		{
			float fillStep = Time.deltaTime * 0.33f;
			if (this.mCurExpFillMount >= 1f)
			{
				this.mCurExpFillMount = fillStep;
				this.mCurExpFillMount = ((this.mCurExpFillMount <= this.mNextExpFillMount) ? this.mCurExpFillMount : this.mNextExpFillMount);
			}
			else if (this.mCurExpFillMount > this.mNextExpFillMount)
			{
				this.mCurExpFillMount += fillStep;
				this.mCurExpFillMount = ((this.mCurExpFillMount <= 1f) ? this.mCurExpFillMount : 1f);
			}
			else
			{
				this.mCurExpFillMount += fillStep;
				this.mCurExpFillMount = ((this.mCurExpFillMount <= this.mNextExpFillMount) ? this.mCurExpFillMount : this.mNextExpFillMount);
			}
			this.ProgressBar.fillAmount = this.mCurExpFillMount;
			if (this.mExpEffect)
			{
				if (!this.mExpEffect.activeSelf)
				{
					this.mExpEffect.SetActive(true);
				}
				// The effect rides the bar's leading edge at the fill times the bar width.
				this.mExpEffect.transform.localPosition = Vector3.right * this.mCurExpFillMount * this.ProgressBar.width;
			}
		}
		else if (this.mExpEffect && this.mExpEffect.activeSelf)
		{
			this.mExpEffect.SetActive(false);
		}
	}

	private void LoadModel()
	{
		// Always shows the first level's model, using the Mask equipment part and the _ui suffix
		// also used by UIGodEquipment.
		WingSystemSettingData godEquipmentData = Singleton<GodEquipmentManager>.Instance.GetGodEquipmentData(0);
		// Sex falls back to 0 when the player has no NPC object.
		int sex = (Player.me.GetNpc() == null) ? 0 : Player.me.GetNpc().sex;
		string meshName = ItemSetting.ResId2Name(godEquipmentData.Model, sex, 7);
		string playerEquipmentBundleName = ActorDefine.GetPlayerEquipmentBundleName((ePlayerDefId)Player.me.GetFactionId(), 1, ePlayerActorEquipPart.Mask, meshName);
		UIAddModelWithEffect.ModelWithEffectData loadData = new UIAddModelWithEffect.ModelWithEffectData
		{
			ModelTex = this.ModelTex,
			ModelAbName = playerEquipmentBundleName,
			ModelResName = string.Format("{0}_ui", meshName),
			Pos = UIAddModelWithEffect.eModelDisplayPos.GodEquipment
		};
		this.ModelLoader.LoadModelAndEffect(loadData);
		this.ModelNameLabel.text = "軒轅劍";
	}
}
