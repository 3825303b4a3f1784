/*
 * Drives the family browsing page: it takes one page of families, sorts it and fills a scroll list
 * plus a detail panel for the selected family. _mRequestListData keeps the page as received, while
 * _mSerchData holds what the search filter lets through. The scroll rows, selection index and join
 * button all work on _mSerchData. Clicks are routed by GameObject name, and paging asks
 * FamilyManager for another page whose reply returns through UpdatePage. An invitation badge
 * follows FamilyMsg_NotifyInvited while the page is enabled.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using FendeDex;

namespace FendeDex
{
	public class UIFamilyListPage : MonoBehaviour
	{
		[SerializeField]
		UILabel _mFamilyName = null;
		[SerializeField]
		UILabel _mLeaderName = null;
		[SerializeField]
		UILabel _mFamilyMoney = null;
		[SerializeField]
		UILabel _mFamilyLevel = null;
		[SerializeField]
		UILabel _mMemberCnt = null;
		[SerializeField]
		UILabel _mNoticeLabel = null;
		[SerializeField]
		UIButton _mApplyButton = null;
		[SerializeField]
		ScrollViewExtension _mScrollEx = null;
		[SerializeField]
		GameObject _mNoDataShow = null;
		[SerializeField]
		CreateFamilyPanel _mCreatePanel = null;
		[SerializeField]
		UIFamilyInvitedList _mInvitedList = null;
		[SerializeField]
		GameObject _mInvitedNotice = null;	
		[SerializeField]
		UIInput _mSerchInput = null;

		public UILabel labPageInfo = null;
		public GameObject pageBefore = null;
		public GameObject pageNext = null;

		/// <summary>
		/// Index into _mSerchData; -1 means no selection.
		/// </summary>
		public int _mCurSelectItemIndex = -1;
	
		/// <summary>
		/// Paging state, clamped by UpdatePage so that any page number of 1 or less becomes 1.
		/// </summary>
		int nCurShowPage =0;
		int nTotalPage =0;
		
		/// <summary>
		/// FamilyListData is copied by value, so edits to an element must be written back into the
		/// list.
		/// </summary>
		private List<FamilyListData> _mRequestListData = new List<FamilyListData>();
		private List<FamilyListData> _mSerchData = new List<FamilyListData>();
		
		void Awake()
		{		
			// Rows are filled on demand from _mSerchData by row index.
			_mScrollEx.onUpdateItem += OnUpdateItem;
		}

		void Reset()
		{
			if(_mInvitedNotice != null)
				_mInvitedNotice.SetActive(false);
			if(_mInvitedList != null)
				_mInvitedList.gameObject.SetActive(false);
		}
		
		/// <summary>
		/// OnEnable and OnDisable pair the listener, so the badge reacts only while the page is
		/// active.
		/// </summary>
		protected virtual void OnEnable()
		{ 
			Reset();
			Messenger<int>.AddListener("FamilyMsg_NotifyInvited", OnNotifyInvited);
			// Called directly once so the badge is correct right after enabling, before any new
			// event.
			OnNotifyInvited(UIFamilyInvitedList.dataCnt);
		}
		
		protected virtual void OnDisable()
		{
			Messenger<int>.RemoveListener("FamilyMsg_NotifyInvited", OnNotifyInvited);
		}
        
		private void OnNotifyInvited(int cnt)
		{
			// The badge follows the main-tip state for family invitations.
			if(_mInvitedNotice)
                _mInvitedNotice.SetActive(UIMainTips.Instance.GetTipState(UIMainTips.MainTipType.FamilyInvited));
		}
        
		private void OnUpdateItem(GameObject go, int index)
		{
			UIFamilyItemInfo comp = go.GetComponent<UIFamilyItemInfo>();
			if( comp != null )
				comp.UpdateShow(_mSerchData[index],index);
		}
	
		virtual public void OnClickEvent(GameObject obj)
		{
			// Names are split on '_'; e.g. "Item_3" selects row 3, while button names like "join"
			// need no suffix.
			string[] words = obj.name.Split(new char[]{'_'});

			switch(words[0])
            {
                case "Item":
                    UpdateDescriptionInfo(int.Parse(words[1]));
                    break;
                case "join":
					JoinFamily();
					break;
                case "create":
					ShowCreatePanel();
                    break;
                case "invited":
                    ShowInvitedPanel();
                    break;
                case "pageUpBtn":
                    // The page number changes before the request; UpdatePage later overwrites it
                    // from the reply and clamps it.
                    FamilyManager.Instance.ShowFamilyList(--nCurShowPage);
                    break;
                case "pageDownBtn":
                    FamilyManager.Instance.ShowFamilyList(++nCurShowPage);
                    break;
                default:
                    break;
            }
		}
		
		public void UpdatePage(int showPage, int totalPage, List<FamilyListData> dataList)
		{	
			nCurShowPage = showPage;
			nTotalPage = totalPage;
           
            // Sorting before copying gives both lists the same order.
            dataList = SortFamilyDataList(dataList);
            
            _mSerchData.Clear();
            _mRequestListData.Clear();
            if( dataList != null )
            {
                _mSerchData.AddRange(dataList);
                _mRequestListData.AddRange(dataList);

                // Both buttons are shown here and then hidden by the bounds below; e.g. page 1 of
                // 3 hides only the previous button, page 3 of 3 only the next one.
                this.pageNext.SetActive(true);
                this.pageBefore.SetActive(true);
            }

            UpdatePageInfo();

            if (nCurShowPage >= nTotalPage)
            {
                nCurShowPage = nTotalPage;
                this.pageNext.SetActive(false);
            }

            if (nCurShowPage <= 1)
            {
                nCurShowPage = 1;
                this.pageBefore.SetActive(false);
            }
            // The label uses the reply's numbers, not the clamped ones, so page 0 of 0 shows as
            // "0/0".
            this.labPageInfo.text = string.Format("{0}/{1}", showPage, totalPage);
		}
		
		private void UpdatePageInfo()
		{	
			_mCurSelectItemIndex = -1;
			// Releasing and re-initialising rebuilds rows for the current _mSerchData count.
			_mScrollEx.Release();
            
			bool bIsNoData = _mSerchData == null || _mSerchData.Count == 0;
			
			if(_mNoDataShow != null)
				_mNoDataShow.SetActive(bIsNoData);
			
			if(!bIsNoData)
			{
				_mScrollEx.itemMax = _mSerchData.Count;
				_mScrollEx.Init();
				
				// With data present, the first row is selected.
				UpdateDescriptionInfo(0);        
				_mScrollEx.mScrollView.ResetPosition();
			}
		}
		
		private void UpdateDescriptionInfo(int idx)
		{	
			_mCurSelectItemIndex = idx;
			if( _mCurSelectItemIndex >= 0 && _mCurSelectItemIndex < _mSerchData.Count )
			{
				UpdateDescriptionInfo(_mSerchData[_mCurSelectItemIndex]);
                if (_mApplyButton != null)
					_mApplyButton.isEnabled = _mSerchData[_mCurSelectItemIndex].canApply;
			}
			else
			{
				// Out-of-range indexes, including -1, clear every detail label and disable the
				// join button.
				UpdateDescriptionInfo((FamilyListData?)null);
				if (_mApplyButton != null) 
					_mApplyButton.isEnabled = false;       
			}
			
			// Every selection change is announced with this page as sender, including -1.
			GameMessage<MSG_SelectItem>.Call(new MSG_SelectItem(){selectIdx=_mCurSelectItemIndex,sender=this});        
		}
		
		private void UpdateDescriptionInfo(FamilyListData? data)
		{
			if( data != null && data.HasValue )
			{ 
				_mFamilyName.text = data.Value.familyName;
				_mFamilyMoney.text= data.Value.familyMoney.ToString();
				_mFamilyLevel.text= data.Value.currentLevel.ToString();
				_mLeaderName.text = data.Value.captainName;
				_mNoticeLabel.text = data.Value.notice;
				_mMemberCnt.text = string.Format("{0}/{1}",data.Value.currentMemberCnt, data.Value.maxMemberCnt);
			}
			else
			{
				_mMemberCnt.text = _mNoticeLabel.text = _mLeaderName.text = _mFamilyLevel.text = _mFamilyMoney.text = _mFamilyName.text = string.Empty;
			}
		}
		
		private void JoinFamily()
		{	
            if( _mSerchData != null && _mCurSelectItemIndex != -1 && _mCurSelectItemIndex < _mSerchData.Count)
            {
                FamilyListData data = _mSerchData[_mCurSelectItemIndex];
                // A full family is refused locally with a tip, and no request is sent.
                if (data.currentMemberCnt < data.maxMemberCnt)
                {
                    FamilyManager.Instance.ApplyFamily(data.id);

                    //处理设置未申请状态
                    data.canApply = false;
                    // The copy is written back, and SetApplyFamilyData marks the same family in
                    // the unfiltered list so the flag survives a new search.
                    _mSerchData[_mCurSelectItemIndex] = data;

                    SetApplyFamilyData(data.id);

                    if (_mApplyButton != null)
                        _mApplyButton.isEnabled = false;
                }
                else
                {
                    UIManager.Instance.PushScreenTip(StringsMgr.GetString("UITONG_APPLYRESULT_ERROR2"));
                }
            }			
		}
		
		private void ShowCreatePanel()
		{
			if( _mCreatePanel != null )
				_mCreatePanel.OpenCreatePanel();
		}

        private void ShowInvitedPanel()
        {
            if (_mInvitedList != null)
                _mInvitedList.gameObject.SetActive(true);
        }
		
		public void SerchInputValueChange()
		{
			if( _mSerchInput != null )
			{
				
				this._mSerchData.Clear();
				// Matching is an ordinal, case-sensitive substring test on the family name; an
				// empty query restores the whole page.
				if( !string.IsNullOrEmpty( _mSerchInput.value ) )//搜索数据
				{
					for( int i = 0 , iMax = _mRequestListData.Count ; i < iMax ; ++i )
					{
						FamilyListData item = _mRequestListData[i];
						if( item.familyName.Contains(_mSerchInput.value) )
							_mSerchData.Add(item);
					}
				}
				else//恢复原来的数据
				{
					_mSerchData.AddRange( _mRequestListData );
				}
				// Clears the detail panel first; UpdatePageInfo then selects row 0 if any family
				// matched.
				UpdateDescriptionInfo(-1);
				UpdatePageInfo();
				
			}
		}
		
		private bool CheckMemberRight(FamilyRights right)
		{
			return FamilyHelper.HaveFamily() && FamilyHelper.CheckSelfMemberRight((int)right);	
		}	
		
		protected List<FamilyListData> SortFamilyDataList(List<FamilyListData> dataList)
		{
            if (dataList == null || dataList.Count == 0)
                return dataList;

            // Sorts in place by level, then member count, then money, each highest first; e.g. two
            // level-4 families with 10 and 12 members put the 12-member one first.
            dataList.Sort((FamilyListData x, FamilyListData y) =>
            {
                if( x.currentLevel == y.currentLevel )
                {
                    if (x.currentMemberCnt == y.currentMemberCnt)
                    {
                        if (x.familyMoney > y.familyMoney)
                            return -1;
                        else if (x.familyMoney == y.familyMoney)
                            return 0;
                        return 1;
                    }
                    else if (x.currentMemberCnt > y.currentMemberCnt)
                        return -1;
                    return 1;
                }
                else if( x.currentLevel > y.currentLevel )
                    return -1;
                return 1;
            });

			return dataList;
		}

        private void SetApplyFamilyData(uint id)
        {
            // Marks every entry with the id, not only the first.
            for (int i = 0; i < _mRequestListData.Count; i++)
            {
                if (_mRequestListData[i].id == id)
                {
                    FamilyListData data = _mRequestListData[i];
                    data.canApply = false;
                    _mRequestListData[i] = data;
                }
            }
        }
	}
}
