/*
 * Drives a role window: opening it sets up the model preview and its skill effect, then opens the
 * tab saved when the window was last closed by tracking, or else the tab named in its
 * UIMyRoleData. It also subscribes to messages that refresh the red-dot tip markers on the
 * function tabs. Init is the base window's refresh callback: it recomputes every tip and records
 * the current tab, which OnNotifyUIClosedByTrack pushes and Track pops on the next open.
 * CloseWindow removes the same six listeners that OpenWindow adds.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using ProtoBuf;

public class UIMyRole : UIBase
{
		public UIBaseWindow  mBaseWindow;
		private UIMyRoleData mUIData;
		private eFunctionType   mCurTabType = eFunctionType.TYPE_2;
		private int curSelectId = -1;

		public override void OpenWindow( UIFont  font , UIInfo info)
		{
				base.OpenWindow(font, info);
				// Assigned before either mBaseWindow.Init call below, so the callback is already
				// in place when those run.
				mBaseWindow.RefreshEvent = Init;
				// The last ShowModel flag follows whether the player's actor has a wing mesh.
				if (Player.me.GetNpc().GetActor().GetWingMesh() != null)
				{
						mBaseWindow.ShowModel(this, true, true);
				}
				else
				{
						mBaseWindow.ShowModel(this, true, false);
				}
				
				UpdateRoleEffect();

				// Saved track data takes priority, and the tab in UIMyRoleData is used only when
				// nothing was popped.
				if (!Track())
				{
						mUIData = info.mUIData as UIMyRoleData;
						if (mUIData != null)
						{
								mBaseWindow.Init(mUIData.mWhichOpen);
						}
				}
				
				Messenger.AddListener("Key_UIPropertyPanelTipsUpdata", ShowAttTip);
				Messenger<int>.AddListener("Key_UIAchieve_getReward", GetRewardCallBack);
				Messenger<Npc>.AddListener("Key_UpdateABTitle", OnUpdateABTitleLv);
				Messenger.AddListener("Key_RedPacketTips",ShowBackBagTip);
				Messenger<String>.AddListener("Key_Msg_NotifyUIClosedByTips",OnNotifyUIClosedByTrack);
				// Each listener added here must have a matching RemoveListener in CloseWindow, or
				// it stays registered after the window closes.
				Messenger<PlayerItem.ENHANCE_MODE, int>.AddListener("Key_EquipDevelop", OnEquipInherit);
		}

		public override void CloseWindow()
		{
				base.CloseWindow();
				mBaseWindow.ResetModle();

				Messenger<int>.RemoveListener("Key_UIAchieve_getReward", GetRewardCallBack);
				Messenger<Npc>.RemoveListener("Key_UpdateABTitle", OnUpdateABTitleLv);
				Messenger.RemoveListener("Key_UIPropertyPanelTipsUpdata", ShowAttTip);
				Messenger.RemoveListener("Key_RedPacketTips",ShowBackBagTip);
				Messenger<String>.RemoveListener("Key_Msg_NotifyUIClosedByTips",OnNotifyUIClosedByTrack);
				Messenger<PlayerItem.ENHANCE_MODE, int>.RemoveListener("Key_EquipDevelop", OnEquipInherit);
		}

		void OnUpdateABTitleLv(Npc npc)
		{
				ShowPlayerInfoTip();
		}

		void GetRewardCallBack(int sate)
		{
				ShowPlayerInfoTip();
		}
		public override void OnClickEvent( GameObject  obj)
		{
				// Only the part of the object name before the first underscore is compared, so
				// "closeBtn_1" also closes the window.
				string[] btnName = obj.name.Split('_');
				if (btnName[0].Equals("closeBtn"))
				{
						Close();
				}
				else if (btnName[0].Equals("accomplishmentBtn"))
				{
						Close();
						UIManager.Instance.OpenUI("UIWardrobe", new UIWardrobeExData(eFunctionType.TYPE_47));
				}
		}

		void ShowPlayerInfoTip()
		{
				bool hPTip = Player.me.mTitle.CheckTitleRedPointState();
				bool hasAchieve = AchieveManager.Instance.GetAchievementByState(AchiveState.e_CanGet).Count > 0;
				bool abCanUp = AbilityTitleMgr.AbTitleCanUp();
				// The tab is marked when there is a title red point or a claimable achievement,
				// and otherwise follows abCanUp, which is the same as OR-ing all three.
				mBaseWindow.SetFuncTipsState(eFunctionType.TYPE_11, hPTip || hasAchieve ? true : abCanUp);
				ShowAttTip();
				ShowBackBagTip();
				mBaseWindow.SetFuncTipsState (eFunctionType.TYPE_97, Singleton<RoleRefineSetting>.Instance.CanUpgrade ());
		}

		void ShowBackBagTip() {
				mBaseWindow.SetFuncTipsState(eFunctionType.TYPE_1, Singleton<RedPacketMgr>.Instance.RedPacketTipsState);
		}

		void ShowAttTip()
		{
				bool attState = Player.me.GetRemainPotential() > 0 ? true : false;
				mBaseWindow.SetFuncTipsState(eFunctionType.TYPE_2, attState);
		}

		private void Init(eFunctionType open)
		{
				ShowPlayerInfoTip();
				// Only TYPE_1 shows the role info panel. Any type not listed leaves both
				// mCurTabType and the panel's visibility unchanged.
				switch (open)
				{
				case eFunctionType.TYPE_1:
						ShowRoleInfo(true);
						mCurTabType = eFunctionType.TYPE_1;
						break;
				case eFunctionType.TYPE_11:
						ShowRoleInfo(false);
						mCurTabType = eFunctionType.TYPE_11;
						break;
				case eFunctionType.TYPE_2:
						ShowRoleInfo(false);
						mCurTabType = eFunctionType.TYPE_2;
						break;
				case eFunctionType.TYPE_69:
						ShowRoleInfo(false);
			mCurTabType = eFunctionType.TYPE_69;
						break;
				case eFunctionType.TYPE_97:
						ShowRoleInfo(false);
						mCurTabType = eFunctionType.TYPE_97;
						break;
				default:
						break;
				}
		}

		private void ShowRoleInfo(bool show)
		{
				// Toggles the grandparent of the rotate object, which contains the role info.
				mBaseWindow.mRotateObj.transform.parent.parent.gameObject.SetActive(show);
		}

		void OnNotifyUIClosedByTrack(String s)
		{
				// Stores the tab as an int followed by curSelectId. Track reads back only the
				// first element.
				UIManager.Instance.PushUITrackData("UIMyRole", s, new object[]{(int)mCurTabType, curSelectId});
		}

		bool Track()
		{
				var objs = UIManager.Instance.PopUITrackCustomData("UIMyRole");
				if (null != objs && objs.Length > 0)
				{
						// The element is stored as a boxed int, so it is unboxed to int before the
						// enum cast.
						var uiType = (eFunctionType)(int)objs[0];
						mBaseWindow.Init(uiType);
						return true;
				}
				return false;
		}

		public void UpdateRoleEffect()
		{
				AvatarMesh avatarMesh =  mBaseWindow.GetAvataMesh();
				if (avatarMesh)
				{
						// The effect component is added on first use and reused after that.
						UIModelAddSpecialEffect fx = avatarMesh.GetComponent<UIModelAddSpecialEffect>();
						if (!fx) {
								fx = avatarMesh.gameObject.AddComponent<UIModelAddSpecialEffect>();
						}
						int skillId = AwardMagicTips.GetMaxActiveSkillId();
						// A positive skill id plays its effect, while zero or a negative id clears
						// the current effect.
						if (skillId > 0) {
								fx.PlaySpecialEffectBySkillId(skillId);
						} else {
								fx.ClearSpecialEffect();
						}
				}
		}

		private void OnEquipInherit(PlayerItem.ENHANCE_MODE mode, int result)
		{
				// Only a successful inherit (result 1) refreshes the effect.
				if(mode == PlayerItem.ENHANCE_MODE.emENHANCE_MODE_INHERIT && result == 1)
				{
						UpdateRoleEffect();
				}
		}
}

public class UIMyRoleData : UIData
{
		/// <summary>
		/// The default, TYPE_1, opens the tab that shows the role info panel.
		/// </summary>
		public eFunctionType mWhichOpen = eFunctionType.TYPE_1;
		

		public UIMyRoleData(eFunctionType open = eFunctionType.TYPE_1)
		{
				mWhichOpen = open;
		}
}
