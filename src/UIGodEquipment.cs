/*
 * Overrides UIGodBase hooks for the god equipment page, supplying the current and next level
 * config, attribute arrays, experience, level, battle point total and upgrade request, all read
 * from or sent through GodEquipmentManager. RefreshUI adds the per-slot skill icons, the stage and
 * name labels and the upgrade hint. Clicking a skill item opens a detail panel that compares the
 * slot's current skill level with its next one, and CloseSkillInfoPanel hides that panel again.
 * Upgrade results and hint notices arrive through Messenger listeners that are added and removed
 * in matching pairs.
 */
using System;
using UnityEngine;

public class UIGodEquipment : UIGodBase
{
	public UILabel GodEquipmentLvl;

	public UILabel GodEquipmentName;

	public UIMainGeneralItem[] SkillItems;

	public GameObject SkillInfoObj;

	public UILabel SkillNameLabel;

	public UILabel SkillDesLabel;

	public UIScrollView CurSkillInfoView;

	public UILabel CurSkillMagicLabel;

	public GameObject NextSkillInfoObj;

	public UIScrollView NextSkillInfoView;

	public UILabel NextSkillMagicLabel;

	protected override void RegisterEvent()
	{
		base.RegisterEvent();
		Messenger<int>.AddListener("Key_GodEquipmentUpgradeResult", new Callback<int>(this.OnUpGradeResult));
		// The notice message re-reads CanUpgrade so the hint object follows the manager's state
		// without a full refresh.
		Messenger.AddListener("Key_GodEquipmentNoticeTips", new Callback(this.OnNoticeRedTips));
	}

	protected override void ReleaseEvent()
	{
		base.ReleaseEvent();
		// Removal builds new delegates, so it relies on delegates with the same target and method
		// comparing equal.
		Messenger<int>.RemoveListener("Key_GodEquipmentUpgradeResult", new Callback<int>(this.OnUpGradeResult));
		Messenger.RemoveListener("Key_GodEquipmentNoticeTips", new Callback(this.OnNoticeRedTips));
	}

	protected override WingSystemSettingData GetCurConfig()
	{
		// Config entries are zero-based while levels start at one, so level 3 reads entry 2 as
		// current and entry 3 as next.
		int lvl = this.GetLvl();
		return Singleton<GodEquipmentManager>.Instance.GetGodEquipmentData(lvl - 1);
	}

	protected override WingSystemSettingData GetNextConfig()
	{
		int lvl = this.GetLvl();
		return Singleton<GodEquipmentManager>.Instance.GetGodEquipmentData(lvl);
	}

	protected override MagicAttrib[] GetCurMagic()
	{
		int lvl = this.GetLvl();
		return Singleton<GodEquipmentManager>.Instance.GetMagic(lvl - 1);
	}

	protected override MagicAttrib[] GetNextMagic()
	{
		int lvl = this.GetLvl();
		return Singleton<GodEquipmentManager>.Instance.GetMagic(lvl);
	}

	protected override int GetExp()
	{
		return Singleton<GodEquipmentManager>.Instance.GetGodEquipmentExp();
	}

	protected override int GetLvl()
	{
		return Singleton<GodEquipmentManager>.Instance.GetGodEquipmentLvl();
	}

	protected override int GetBattlePoint()
	{
		int battlePoint = 0;
		int lvl = this.GetLvl();
		// Slots run from 1 to the number of skill items, and only skills whose unlock level has
		// been reached count. Example: at level 5 with slots unlocking at 1, 4 and 8, only the
		// first two add their BattlePoint.
		for (int slot = 1; slot <= this.SkillItems.Length; slot++)
		{
			GodEquipmentManager.SkillData skillData = Singleton<GodEquipmentManager>.Instance.GetCurSkillData(slot);
			if (skillData.UnlockLvl <= lvl)
			{
				battlePoint += skillData.BattlePoint;
			}
		}
		// The level's own Fightpower is added on top only when a current config exists.
		if (base.CurConfigData != null)
		{
			battlePoint += base.CurConfigData.Fightpower;
		}
		return battlePoint;
	}

	protected override void Upgrade(bool isAutoBuy)
	{
		Singleton<GodEquipmentManager>.Instance.C2SGodEquipmentUpGrade(isAutoBuy);
	}

	protected override void SetModelLoaderArgs(UIAddModelWithEffect.ModelWithEffectData loadData)
	{
		base.SetModelLoaderArgs(loadData);
		loadData.Pos = UIAddModelWithEffect.eModelDisplayPos.GodEquipment;
		// Adds a _ui suffix to the resource name chosen by the base, the same naming LoadModel in
		// UIGodEquipmentOpen uses.
		loadData.ModelResName = string.Format("{0}_ui", loadData.ModelResName);
	}

	protected override ePlayerActorEquipPart GetActorEquipPart()
	{
		return ePlayerActorEquipPart.Mask;
	}

	public override void RefreshUI()
	{
		base.RefreshUI();
		this.RefreshSkillItem();
		this.GodEquipmentLvl.text = string.Format("{0}階", base.CurConfigData.Stage);
		this.GodEquipmentName.text = base.CurConfigData.Name;
		this.OnNoticeRedTips();
	}

	private void RefreshSkillItem()
	{
		for (int i = 0; i < this.SkillItems.Length; i++)
		{
			// Converts the zero-based array index to the one-based slot the manager expects.
			this.RefreshSkillItem(i + 1, this.SkillItems[i]);
		}
	}

	private void RefreshSkillItem(int slot, UIMainGeneralItem item)
	{
		GodEquipmentManager.SkillData curSkillData = Singleton<GodEquipmentManager>.Instance.GetCurSkillData(slot);
		// Icon and name come from the skill at level 1, whatever the slot's current skill level
		// is.
		FightSkill skill = FightSkillManager.instance.GetSkill(curSkillData.SkillId, 1, null);
		DynamicAtlasMgr.Instance.SetUISprite(item.mIcon, skill.GetSkillIcon(), null);
		item.mDes.text = skill.GetFightSkillName();
		int lvl = this.GetLvl();
		// The lock marker and unlock-level text show only while the player's level is below the
		// slot's UnlockLvl.
		item.mExtSpr.gameObject.SetActive(lvl < curSkillData.UnlockLvl);
		if (curSkillData.UnlockLvl > lvl)
		{
			item.mExtLabel.text = string.Format("{0}級\n解鎖[-]", curSkillData.UnlockLvl);
		}
		else
		{
			item.mExtLabel.text = string.Empty;
		}
		// Until the base reports initialisation, each item's extra object is switched on.
		if (!base.IsInit && item.mExtObj)
		{
			item.mExtObj.SetActive(true);
		}
	}

	private void OnClickSkillItem(int slot)
	{
		this.SkillInfoObj.SetActive(true);
		GodEquipmentManager.SkillData curSkillData = Singleton<GodEquipmentManager>.Instance.GetCurSkillData(slot);
		FightSkill skill = FightSkillManager.instance.GetSkill(curSkillData.SkillId, 1, null);
		this.SkillNameLabel.text = string.Format(StringsMgr.GetString("UISKILLPOINTSKLNAME"), skill.GetFightSkillName(), curSkillData.SkillLvl);
		this.SkillDesLabel.text = skill.GetStaticDes();
		// Leading newlines are trimmed so the description starts on the label's first line.
		string skillDesc = UIHelper.GetSklDescWithChild(curSkillData.SkillId, curSkillData.SkillLvl, null).TrimStart(new char[]
		{
			'\n'
		});
		// A locked slot shows its unlock level above the current description and hides the
		// next-level panel. An unlocked slot fills that panel with the next skill level, or with a
		// max-level message when GetNextSkillData returns null.
		if (curSkillData.UnlockLvl > this.GetLvl())
		{
			this.CurSkillMagicLabel.text = string.Format("[ff0000]神器{0}級解鎖[-]\n{1}", curSkillData.UnlockLvl, skillDesc);
			this.NextSkillInfoObj.SetActive(false);
		}
		else
		{
			this.CurSkillMagicLabel.text = skillDesc;
			this.NextSkillInfoObj.SetActive(true);
			GodEquipmentManager.SkillData nextSkillData = Singleton<GodEquipmentManager>.Instance.GetNextSkillData(slot);
			if (nextSkillData == null)
			{
				this.NextSkillMagicLabel.text = string.Format("[ffffff]已達到最高等級[-]", new object[0]);
			}
			else
			{
				skillDesc = UIHelper.GetSklDescWithChild(nextSkillData.SkillId, nextSkillData.SkillLvl, null).TrimStart(new char[]
				{
					'\n'
				});
				this.NextSkillMagicLabel.text = string.Format("[ff0000]神器{0}級解鎖[-]\n{1}", nextSkillData.UnlockLvl, skillDesc);
			}
			this.NextSkillInfoView.ResetPosition();
		}
		// Both scroll views are reset after their text changes so the panel opens at the start
		// position.
		this.CurSkillInfoView.ResetPosition();
	}

	public void OnClickEvent(GameObject obj)
	{
		string[] nameParts = obj.name.Split(new char[]
		{
			'_'
		});
		string buttonName = nameParts[0];
		int index;
		if (buttonName != null && buttonName == "skillItem")
		{
			// Object names follow skillItem_<index> with a zero-based index, so skillItem_0 opens
			// slot 1.
			index = int.Parse(nameParts[1]);
			this.OnClickSkillItem(++index);
			return;
		}
	}

	public void CloseSkillInfoPanel()
	{
		this.SkillInfoObj.SetActive(false);
	}

	private void OnNoticeRedTips()
	{
		this.CanUpgradeTipObj.SetActive(Singleton<GodEquipmentManager>.Instance.CanUpgrade);
	}
}
