/*
 * Opens a VIP privilege window in one of two modes taken from UITimeLimitVipData. Type 0 shows the
 * permanent VIP art and lists the privileges of the highest VIP level. Any other type shows the
 * expired art and lists the privileges of the level carried in the data. Textures load from a
 * mode-specific folder and are released on close, and the recharge and VIP buttons open those
 * windows by name.
 */
using System.Collections.Generic;
using UnityEngine;

public class UITimeLimitVip : UIBase
{
	public UIScrollView PrivilegeView;
	public UIGrid PrivilegeGrid;
	public Transform PrivilegeItem;
	public GameObject ExprieObj;
	public UITexture ExprieTitleTex;
	public UITexture ExpireContentTex;
	public GameObject VipObj;
	public UITexture VipTitleTex;
	public UITexture VipContentTex;
	public UILabel ExpirePrivilegeCountLabel;
	public UILabel MaxPrivilegeCountLabel;

	private List<string> mPrivilegeDes = new List<string>();
	private UITextureContext mTitleContext;
	private UITextureContext mContentContext;

	//display = 0，永久vip英雄
	//display=1，过期vip英雄
	public override void OpenWindow (UIFont font, UIInfo info)
	{
		base.OpenWindow (font, info);

		var data = info.mUIData as UITimeLimitVipData;
		RefreshUI (data.DisplayType, data.ExpireVipLvl);
	}

	public override void CloseWindow ()
	{
		base.CloseWindow ();

		// The texture contexts loaded by the last RefreshUI are released here.
		if (mTitleContext != null) 
		{
			mTitleContext.Release ();
		}

		if (mContentContext != null) 
		{
			mContentContext.Release ();
		}

		///五星好评
		var star_key = ClientProxy.StarKey("TimeLimitVip");
		// The rating prompt shows once per PlayerPrefs store, because the flag set right after it
		// blocks later closes.
		if(!PlayerPrefs.HasKey(star_key))
		{
			ClientProxy.ShowFiveStar();
			PlayerPrefs.SetInt(star_key, 1);
		}
	}

	void RefreshUI(int type, int vipLvl)
	{
		VipObj.SetActive (type == 0);
		ExprieObj.SetActive (type != 0);

		string path = "";
		UITexture titleTex, contentTex;
		if(type == 0)
		{
			path = "textures/vip/vipexp";
			titleTex =  VipTitleTex;
			contentTex =  VipContentTex;

			//永远当香草vip展示最强特权
			vipLvl = VipManager.Instance.GetMaxVipLevel();
		}
		else
		{
			path = "textures/vip/expire";
			titleTex =  ExprieTitleTex;
			contentTex =  ExpireContentTex;
		}

		mTitleContext = UIHelper.LoadTex (path, "title", titleTex);
		mContentContext = UIHelper.LoadTex (path, "content", contentTex);

		mPrivilegeDes.Clear ();
		// A null description list leaves the grid empty and both counters at 0.
		var privilegeDes = VipManager.Instance.GetVipDescribes (vipLvl);
		if(privilegeDes != null)
		{
			mPrivilegeDes.AddRange (privilegeDes);
		}
		UIHelper.InitItem (PrivilegeGrid.transform, PrivilegeItem, mPrivilegeDes.Count, OnItemCallBack);
		PrivilegeGrid.Reposition ();
		PrivilegeView.ResetPosition ();

		// Both count labels show the same number: the count of descriptions for the level that was
		// used.
		ExpirePrivilegeCountLabel.text = mPrivilegeDes.Count.ToString();
		MaxPrivilegeCountLabel.text = mPrivilegeDes.Count.ToString ();
	}

	void OnItemCallBack(Transform item, int index)
	{
		item.GetComponentInChildren<UILabel> ().text = mPrivilegeDes [index];
	}

	public void GotoRecharge()
	{
		UIManager.Instance.OpenUI ("UIRecharge");
	}

	public void GotoVip()
	{
		UIManager.Instance.OpenUI ("UIVip");
	}
}

public class UITimeLimitVipData : UIData
{
	/// <summary>
	/// param must hold at least two values, the display type first and then the expire VIP level.
	/// </summary>
	public UITimeLimitVipData(int[] param)
	{
		DisplayType = param [0];
		ExpireVipLvl = param [1];
	}

	public int DisplayType
	{
		get;
		private set;
	}
	public int ExpireVipLvl
	{
		get;
		private set;
	}
}
