/*
 * Draws buff icons in grid rows, with row 0 for the local player and later rows for teammates.
 * OnFixedUpdate assigns rows in team order, skipping the player and any teammate without a spawned
 * npc, and empties the rows left over. Each row is then synced against its npc's dicStates: stale
 * icons go back to a shared pool, new non-passive states get pooled or new icons, and the fill and
 * stack labels are refreshed. Tapping an icon named icon_N opens a description list for that row's
 * npc, which is found again through the same team walk.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIBuff : MonoBehaviour 
{
	/// <summary>
	/// Hidden icons waiting for reuse, parked under mBuffIconParent and shared by all rows.
	/// </summary>
	Queue<UIMainGeneralItem> mBuffIconPool = new Queue<UIMainGeneralItem>();

	public UIGrid[] mBuffGrids;
	public UIMainGeneralItem mBuffIcon;
	public Transform mBuffIconParent;

	/// <summary>
	/// One map per row from state key to its displayed icon, created on first use in
	/// UpdateBuffIcon.
	/// </summary>
	Dictionary<int, UIMainGeneralItem>[] mCurDisplayBuffIcons = new Dictionary<int, UIMainGeneralItem>[5];
	/// <summary>
	/// Caches icon names by skill id, so GetSkillIcon runs once per id.
	/// </summary>
	Dictionary<int, string> mSkillIcons = new Dictionary<int, string>();

	public UIMainGeneralItem mDesTemp;
	public UIScrollView mDesScrollView;
	/// <summary>
	/// Scratch list of keys to remove, because a dictionary can't be changed while it is
	/// enumerated.
	/// </summary>
	List<int> mTempId = new List<int>();

	public void OnFixedUpdate()
	{
		if (Player.me.GetNpc() == null) return;
		int barIndex = 0;
		if (TeamMgr.Instance.IsInTheTeam())
		{
			for (int i = 0; i < 5; ++i)
			{
				if (i < TeamMgr.Instance.Teammates.Count)
				{
					Teammate mate = TeamMgr.Instance.Teammates[i];
					if (mate.mPlayerId != Player.me.nId)
					{
						int npcId = PlayerManager.Instance.SearchInPlayerID((int)mate.mPlayerId);
						if (npcId > 0)
						{
							Npc npc = NpcSet.instance.GetNpc((uint)npcId);
							if (npc != null)
							{
								// The pre-increment makes the first found teammate row 1.
								UpdateBuffIcon(npc, ++barIndex);
							}
						}
					}
				}
			}
		}

		// Bars not given to a teammate this time are emptied.
		for (int j = barIndex + 1; j < mCurDisplayBuffIcons.Length; ++j)
		{
			UpdateBuffIcon(null, j);
		}

		// The player's row is filled last, after all teammates.
		UpdateBuffIcon(Player.me.GetNpc(), 0);
	}

	void UpdateBuffIcon(Npc npc, int index)
	{
		if (mCurDisplayBuffIcons[index] == null)
		{
			mCurDisplayBuffIcons[index] = new Dictionary<int, UIMainGeneralItem>();
		}

		if (npc == null)
		{
			Dictionary<int, UIMainGeneralItem> iconDic = mCurDisplayBuffIcons[index];
			if (iconDic.Count > 0)
			{
				var iter = iconDic.GetEnumerator();
				while (iter.MoveNext())
				{
					ReleaseBuffItem(iter.Current.Value);
				}
				iconDic.Clear();
			}
		}
		else
		{
			Dictionary<int, UIMainGeneralItem> iconDic = mCurDisplayBuffIcons[index];
			// Skips all work when there is nothing shown and nothing to show.
			if (npc.dicStates.Count == 0 && iconDic.Count == 0)
			{
				return;
			}

			// The player's row holds at most 5 icons and teammate rows hold 6.
			int maxIconCount = index == 0 ? 5 : 6;
		
			var iter = iconDic.GetEnumerator();
			while (iter.MoveNext())
			{
				if (!npc.dicStates.ContainsKey(iter.Current.Key))
				{
					mTempId.Add(iter.Current.Key);
				}
			}

			bool needReposition = false;
			if (mTempId.Count > 0)
			{
				for (int i = 0; i < mTempId.Count; ++i)
				{
					ReleaseBuffItem(iconDic[mTempId[i]]);
					iconDic.Remove(mTempId[i]);
				}
				mTempId.Clear();
				needReposition = true;
			}

			var dicIter = npc.dicStates.GetEnumerator();
			while (dicIter.MoveNext())
			{
				Dictionary<int, UIMainGeneralItem> controlIcons = mCurDisplayBuffIcons[index];
				var state = dicIter.Current.Value;

				if (controlIcons.ContainsKey(dicIter.Current.Key))
				{
					continue;
				}
				// Passive states and states whose skill has no positive special id get no icon.
				if (state.isPassive)
				{
					continue;
				}

				FightSkill skill = FightSkillManager.instance.GetSkill(state.skillId, 1);
				if (skill != null && skill.GetStateSpecialId() <= 0)
				{
					continue;
				}

				// Adding stops once the row is full and shown icons are kept, so the 6th new state
				// on the player's row waits until one expires.
				if (iconDic.Count >= maxIconCount)
				{
					break;
				}

				string icon = "";
				if (mSkillIcons.ContainsKey(state.skillId))
				{
					icon = mSkillIcons[state.skillId];
				}
				else if (skill != null)
				{
					icon = skill.GetSkillIcon();
					mSkillIcons[state.skillId] = icon;
				}

				// A state with no icon name is not stored and is examined again on the next tick.
				if (!string.IsNullOrEmpty(icon))
				{
					UIMainGeneralItem item = GetBuffItem(index);
					DynamicAtlasMgr.Instance.SetUISprite(item.mIcon, icon);
					iconDic[dicIter.Current.Key] = item;
				}
				needReposition = true;
			}

			if (needReposition)
			{
				mBuffGrids[index].repositionNow = true;
			}

			iter = iconDic.GetEnumerator();
			while (iter.MoveNext())
			{
				// Every stored key was just checked against or taken from dicStates, so this
				// lookup finds it.
				StateNode s = npc.dicStates[iter.Current.Key];
				// Fill is the elapsed fraction, e.g. totalTime 10 and leftTime 7.5 give 0.25, with
				// a floor of 0.01.
				float perc = (s.totalTime - s.leftTime) / s.totalTime;
				if (perc < 0.01f) perc = 0.01f;

				iter.Current.Value.mExtSpr.fillAmount = perc;

				if (s.superPoseCnt > 0)
				{
					iter.Current.Value.mDes.text = s.superPoseCnt.ToString();
					iter.Current.Value.mDes.gameObject.SetActive(true);
				}
				else
				{
					iter.Current.Value.mDes.gameObject.SetActive(false);
				}
			}
		}
	}

	UIMainGeneralItem GetBuffItem(int index)
	{
		UIMainGeneralItem item = null;
		if (mBuffIconPool.Count > 0)
		{
			item = mBuffIconPool.Dequeue();
			item.gameObject.SetActive(true);
			item.transform.parent = mBuffGrids[index].transform;
		}
		else
		{
			item = UIBase.Instantiate(mBuffIcon.gameObject, mBuffGrids[index].transform, mBuffIcon.name).GetComponent<UIMainGeneralItem>();
		}

		item.mExtSpr.fillAmount = 0.01f;
		// The name carries the row, so ShowBuffDes can tell which npc was tapped.
		item.name = string.Format("icon_{0}", index);
		return item;
	}

	void ReleaseBuffItem(UIMainGeneralItem item)
	{
		// The label is re-enabled so that the next user of the icon starts with it visible.
		item.mDes.gameObject.SetActive(true);
		item.gameObject.SetActive(false);
		item.transform.parent = mBuffIconParent;
		mBuffIconPool.Enqueue(item);
	}

	public void ShowBuffDes(GameObject obj)
	{
		string[] strs = obj.name.Split('_');
		if (strs.Length == 2)
		{
			int index = -1;
			if (int.TryParse(strs[1], out index))
			{
				// Rejects names without exactly one underscore and rows that are not numeric or
				// out of range.
				if (index >= 0 && index < mCurDisplayBuffIcons.Length)
				{
					Npc npc = GetNpc(index);
					if (npc != null && npc.dicStates.Count > 0)
					{
						this.gameObject.SetActive(true);
						Transform trans = mDesTemp.transform.parent;
						int childCount = trans.childCount;
						// index is reused from here on as the cursor over child entries.
						index = 0;
						Vector3 pos = Vector3.zero;
						var iter = npc.dicStates.GetEnumerator();
						
						while (iter.MoveNext())
						{
							StateNode stateNode = iter.Current.Value;
							if (stateNode.isPassive) continue;
							FightSkill skill = FightSkillManager.instance.GetSkill(stateNode.skillId, 1);
							if (skill != null && skill.GetStateSpecialId() > 0)
							{
								string sDesc = skill.GetStaticDes();
								// Skills whose class name isn't "empty" describe the live state
								// magic instead of the static text.
								if (skill.GetClassName() != "empty")
								{
									sDesc = UIHelper.GetMagicDesc(stateNode.stateMagic.ToArray());
								}

								UIMainGeneralItem desItem = null;
								// Existing entries are reused in order, and new ones are
								// instantiated only when they run out.
								if (index < childCount)
								{
									desItem = trans.GetChild(index++).GetComponent<UIMainGeneralItem>();
									desItem.gameObject.SetActive(true);
								}
								else
								{
									desItem = UIBase.Instantiate(mDesTemp.gameObject, trans, mDesTemp.name).GetComponent<UIMainGeneralItem>();
									NGUITools.DestroyChildren(desItem.mExtLabel.transform);
								}
								desItem.mDes.text = string.Format("[d2ff00]{0}[-]", skill.GetFightSkillName());

								// More than 3600 seconds left shows a fixed text instead of a
								// seconds count.
								if ((int)stateNode.leftTime > 3600)
								{
									string leftTime = StringsMgr.GetString("UI_BUFF_TIP");
									desItem.mExtLabel.text = string.Format("{0}\n[f7d475]剩餘時間：[-]{1}", sDesc, leftTime);
								}
								else
								{
									desItem.mExtLabel.text = string.Format("{0}[f7d475]剩餘時間：[-]{1}秒", sDesc, (int)stateNode.leftTime);
								}
								
								DynamicAtlasMgr.Instance.SetUISprite(desItem.mIcon, skill.GetSkillIcon());
								desItem.transform.localPosition = pos;
								// Entries stack downward by label height plus 60 units.
								pos.y -= (desItem.mExtLabel.height + 60);
							}
						}
						mDesScrollView.ResetPosition();
					}
				}
			}
		}
	}

	Npc GetNpc(int index)
	{
		if (index == 0) return Player.me.GetNpc();
		if (TeamMgr.Instance.IsInTheTeam())
		{
			int barIndex = 0;
			// Must match the walk in OnFixedUpdate so that row N maps to the same teammate.
			for (int i = 0; i < 5 && i < TeamMgr.Instance.Teammates.Count; ++i)
			{
				if (TeamMgr.Instance.Teammates[i].mPlayerId == Player.me.nId) continue;
				int npcId = PlayerManager.Instance.SearchInPlayerID((int)TeamMgr.Instance.Teammates[i].mPlayerId);
				if (npcId <= 0) continue;
				Npc npc = NpcSet.instance.GetNpc((uint)npcId);
				if (npc == null) continue;
				if (++barIndex == index) return npc;
			}
		}
		return null;
	}

	public void CloseTips()
	{
		this.gameObject.SetActive(false);
		// Hides every description entry, so the next open reuses them from index 0.
		int index = 0;
		while (index < mDesTemp.transform.parent.childCount)
		{
			mDesTemp.transform.parent.GetChild(index++).gameObject.SetActive(false);
		}
	}
}
