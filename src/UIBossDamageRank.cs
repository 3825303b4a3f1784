/*
 * Shows a boss damage ranking that is fed from a Lua table and hides itself 15 seconds after the
 * last update. RefreshRankUI(LuaTable) copies the rows into a reused list, where entry 0 is the
 * player's own row and the rest form the ranked list. It then restarts the countdown and redraws,
 * and FixedUpdate deactivates the object and broadcasts false once the countdown lapses. The
 * detail list is built when a scale tween expands the panel. OnGo targets the player in entry 1;
 * if the fight mode is not Butcher it requests a switch and sets a pending flag, and the
 * fight-mode change event then starts the attack through HereWeGo.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LuaInterface;

public class UIBossDamageRank : MonoBehaviour
{
	/// <summary>
	/// Seconds the panel stays visible after each rank update; RefreshRankUI(LuaTable) adds this to
	/// the current real time.
	/// </summary>
	const float DetectionTime = 15;

	public GameObject Go;

	public GameObject DetailRankObj;

	public UIMainGeneralItem SelfRankObj;

	public UIScrollView DamageView;

	public UIGrid DamageRankGrid;

	public UIMainGeneralItem DamageRankTemp;

	public GameObject LifeCardObj;
	public GameObject LittleDemonObj;

	/// <summary>
	/// Real-time deadline for closing, where 0 means closed; realtimeSinceStartup keeps counting
	/// while timeScale is paused.
	/// </summary>
	float mCloseCountdown = 0;
	/// <summary>
	/// Reused across updates and never shrunk; mRankItemCount, not Count, tells how many leading
	/// entries are current.
	/// </summary>
	List<BossDamageRankData> mRankDatas = new List<BossDamageRankData>();
	int mRankItemCount = 0;
	/// <summary>
	/// Set when data arrives while hidden, so the next detail refresh scrolls the list back to the
	/// top once.
	/// </summary>
	bool mNeedResetPosition = true;
	/// <summary>
	/// True from a successful CheckGo until the next fight-mode change or HereWeGo, so only a
	/// switch requested here starts the attack.
	/// </summary>
	bool mGoPending = false;

	ItemIndex YiTianIndex = new ItemIndex{nGenre = 1, nDetailType = 15, nParticular = 1, nLevel = 1};

	public bool IsDisplay
	{
		get
		{
			// Reading the property clears an expired deadline, so later reads see 0 directly.
			if (mCloseCountdown <= Time.realtimeSinceStartup) mCloseCountdown = 0;
			return mCloseCountdown > 0;
		}
	}

	void OnEnable()
	{		
		RefreshRankUI();
		RefreshVipCard();
		Messenger.AddListener("Key_PlayerFightModeType", OnFightModeTypeChange);
		Messenger<int, int>.AddListener("Key_TaskValueChange", OnTaskValueChange);
		Messenger<uint, byte>.AddListener("AddItem", OnAddItem);
	}

	void OnDisable()
	{
		Messenger.RemoveListener("Key_PlayerFightModeType", OnFightModeTypeChange);
		Messenger<int, int>.RemoveListener("Key_TaskValueChange", OnTaskValueChange);
		Messenger<uint, byte>.RemoveListener("AddItem", OnAddItem);
	}

	void FixedUpdate()
	{
		if (!IsDisplay)
		{
			Messenger<bool>.Broadcast("Key_RefreshBossDamageRankUI", false);
			gameObject.SetActive(false);
		}
	}

	void OnTaskValueChange(int groupId, int taskId)
	{
		if (groupId == 4421)//终身卡
		{
			RefreshVipCard();
		}
	}

	//显示终身卡或恶魔卡
	void RefreshVipCard()
	{
		// The card button shows only while the stored task value, compared as a time, is not later
		// than now.
		LifeCardObj.SetActive(Player.me.GetTaskValue(4421, 104) <= GameUtils.GetTime());
		RefreshLittleDemon();
	}

	void OnAddItem(uint itemId, byte way)
	{
		Item item = ItemManager.instance.GetItemByID(itemId);
		if (item != null && item.index == YiTianIndex) RefreshLittleDemon();
	}

	void RefreshLittleDemon()
	{
		// The renewal button is hidden whenever the card button shows; otherwise it shows only if
		// the item is owned and its timeOut is earlier than now.
		if (!LifeCardObj.activeSelf)
		{
			Item item = UIMaterialInfo.Instance.FindItem(YiTianIndex);
			LittleDemonObj.SetActive(item != null && item.timeOut < (uint)GameUtils.GetTime());
		}
		else LittleDemonObj.SetActive(false);
	}

	public void OpenVipCardUI()
	{
		UIManager.Instance.OpenUI("UIExclusiveCard", null, "");
	}

	public void RenewDemonEquip()
	{
		Item item = UIMaterialInfo.Instance.FindItem(YiTianIndex);
		UITips tip;
		// The assignment inside the condition lets it proceed only when the item exists and the
		// tips reference passes Unity's object test.
		if (item != null && (tip = UIManager.mTips))
		{
			tip.ShowTips(item.id);
			tip.DoBtnEvent(UITips.eBtnType.RenewDemonEquip);
		}
	}

	public void RefreshRankUI(LuaTable table)
	{
		mRankItemCount = 0;

		IDictionaryEnumerator iter = table.GetEnumerator();

		while (iter.MoveNext())
		{
			DictionaryEntry item = (DictionaryEntry)iter.Current;
			mRankItemCount ++;
			BossDamageRankData data = null;
			// The list grows only past its previous size: with 3 stored and 5 incoming, rows 4 and
			// 5 are allocated and rows 1 to 3 are overwritten.
			if (mRankDatas.Count < mRankItemCount)
			{
				data = new BossDamageRankData();
				mRankDatas.Add(data);
			}
			else data = mRankDatas[mRankItemCount - 1];
			LuaTable table1 = (LuaTable)item.Value;
			// Each row is a Lua array read from index 1 in the order rank, name, damage, attacker
			// id; Lua numbers arrive as double and are narrowed.
			int index = 1;
			data.Rank = (int)(double)table1[index++];
			data.Name = (string)table1[index++];
            data.Damage = (long)(double)table1[index++];
			data.AttackPlayerId = (int)(double)table1[index++];
		}

		// Checked before the deadline is renewed, so it catches the change from hidden to shown.
		if (!IsDisplay) mNeedResetPosition = true;

		mCloseCountdown = Time.realtimeSinceStartup + DetectionTime;

		if (gameObject.activeInHierarchy) RefreshRankUI();

		Messenger<bool>.Broadcast("Key_RefreshBossDamageRankUI", true);
	}

	void RefreshRankUI()
	{
		// An empty table zeroes the deadline, so the next FixedUpdate hides the panel.
		if (mRankItemCount > 0)
		{
			if (gameObject.activeInHierarchy)
			{
				SetItem(SelfRankObj, mRankDatas[0], 0, true);
				if (DetailRankObj.activeSelf) RefreshDetailRankUI();
			}
		}
		else mCloseCountdown = 0;
	}

	void RefreshDetailRankUI()
	{
		// Go stays hidden unless a row callback runs, so it only appears when at least one row
		// exists beyond the self row.
		Go.SetActive(false);
		UIHelper.InitItem(DamageRankGrid.transform, DamageRankTemp, mRankItemCount - 1, OnDamageRankItemCallBack);
		DamageRankGrid.Reposition();
		if (mNeedResetPosition)
		{
			DamageView.ResetPosition();
			mNeedResetPosition = false;
		}
	}

	void OnDamageRankItemCallBack(UIMainGeneralItem item, int index)
	{
		// Shifts by one to skip the self row; bar widths are relative to entry 1, e.g. damages 800
		// and 400 give widths 1.0 and 0.5.
		BossDamageRankData data = mRankDatas[index + 1];
		SetItem(item, data, mRankDatas[1].Damage);
		Go.SetActive(true);
	}

	void SetItem(UIMainGeneralItem item, BossDamageRankData data, long maxDamage, bool isSelf = false)
	{
		if (isSelf) 
		{
			// For the self row, rank 0 means unranked, 1 to 3 get a medal sprite, and higher ranks
			// show the number.
			if (data.Rank == 0)
			{
				item.mIcon.gameObject.SetActive(false);
				item.mDes.text = "未上榜";
			}
			else if (data.Rank > 0 && data.Rank <= 3)
			{
				item.mIcon.gameObject.SetActive(true);
				SetRankSpr(item.mIcon, data.Rank);
				item.mDes.text = string.Empty;
			}
			else
			{
				item.mIcon.gameObject.SetActive(false);
				item.mDes.text = string.Format("{0}", data.Rank);
			}
		}
		else
		{
			if (data.Rank <= 3)
			{
				item.mIcon.gameObject.SetActive(true);
				SetRankSpr(item.mIcon, data.Rank);
				item.mExtObj.GetComponent<UILabel>().text = string.Empty;
			}
			else
			{
				item.mIcon.gameObject.SetActive(false);
				item.mExtObj.GetComponent<UILabel>().text = data.Rank.ToString();
			}
			item.mDes.text = data.Name;
			item.mExtSpr.transform.localScale = new Vector3((float)data.Damage / maxDamage, 1, 1);
		}
		item.mExtLabel.text = string.Format("({0})", UIHelper.NormalizeCountFor8(data.Damage));
	}

	void SetRankSpr(UISprite spr, int rank)
	{
		spr.spriteName = string.Format("ph_{0}", rank);
	}

	public void OnPlayTween()
	{
		TweenScale ts = DetailRankObj.GetComponent<TweenScale>();
		// Each start swaps from and to on y, so alternate clicks expand and collapse; a click
		// during a running tween does not reverse it.
		if (!ts.enabled)
		{
			float val = ts.from.y;
			ts.from.y = ts.to.y;
			ts.to.y = val;
			ts.ResetToBeginning();
			ts.enabled = true;
		}
		// The detail list is redrawn on opening because RefreshRankUI skips it while the panel is
		// inactive.
		if (!DetailRankObj.activeSelf)
		{
			DetailRankObj.SetActive(true);
			RefreshDetailRankUI();
		}
	}

	public void OnGo()
	{		
		string mapType = LevelManager.loadMapInfo.mapType;

		if (mapType == "tongmission") return;
		
		if (mapType == "smallworldboss")
		{
			if (CheckGo())
			{
				// In Butcher mode the attack starts at once; otherwise OnFightModeTypeChange
				// finishes it while mGoPending is set.
				if (Player.me.GetNpc().fightModeType == FightModeType.Butcher)
				{
					HereWeGo();
				}
				else
				{
					ProtocolFuns.SwitchFightMode(FightModeType.Butcher);
				}
			}
		}
		else
		{
			if (CheckGo())
			{
				if (Player.me.GetNpc().fightModeType == FightModeType.Butcher)
				{
					HereWeGo();
				}
				else
				{				
					ProtocolFuns.SwitchFightMode(FightModeType.Butcher);
				}
			}
		}
	}

	bool CheckGo()
	{
		if (mRankItemCount < 2) return false;
		Player npc = PlayerManager.Instance.GetPlayer(mRankDatas[1].AttackPlayerId);
		if (npc == null)
		{
			UIManager.Instance.PushScreenTip(string.Format(StringsMgr.GetString("MSG_BOSSDAMAGERANK_NOTARGET")));
			return false;
		}
		// Refuses yourself or a teammate; a teamId of 0 or below means no team and never matches.
		if (npc == Player.me || (npc.GetNpc().teamId > 0 && npc.GetNpc().teamId == Player.me.GetNpc().teamId))
		{
			UIManager.Instance.PushScreenTip(string.Format(StringsMgr.GetString("MSG_BOSSDAMAGERANK_SELF")));
			return false;
		}
		mGoPending = true;
		return true;
	}

	void HereWeGo()
	{
		mGoPending = false;
		// Checks again because the target may have left or joined the team while the mode switch
		// was pending.
		if (mRankItemCount < 2) return;
		Player npc = PlayerManager.Instance.GetPlayer(mRankDatas[1].AttackPlayerId);
		if (npc == null || npc.GetNpc() == null || Player.me.GetNpc() == null) return;
		if (npc == Player.me || (npc.GetNpc().teamId > 0 && npc.GetNpc().teamId == Player.me.GetNpc().teamId)) return;
		Player.me.target = npc.GetNpc();
		AutoFight.instance.StartFight();
		UIManager.Instance.mUIMain.SwitchFight(true);
	}

	void OnFightModeTypeChange()
	{
		if (!mGoPending) return;
		mGoPending = false;
		// The flag is cleared first, so a switch to any other mode also cancels the request.
		if (Player.me.GetNpc() == null || Player.me.GetNpc().fightModeType != FightModeType.Butcher) return;
		string mapType = LevelManager.loadMapInfo.mapType;
		if (mapType == "tongmission") return;
		if (mapType == "smallworldboss") HereWeGo();
		else HereWeGo();
	}

	public void OnTweenFinish(TweenScale ts)
	{
		// A to.y of 0 means a collapse just finished; the self row's extra object turns 180
		// degrees while expanded.
		if (ts.to.y == 0) DetailRankObj.SetActive(false);
		SelfRankObj.mExtObj.transform.localRotation = Quaternion.Euler(Vector3.forward * (ts.to.y == 0 ? 0 : 180));
	}
}
