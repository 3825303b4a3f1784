/*
 * Main material-dungeon window. OpenWindow creates or reuses one MaterialFBType per configured
 * type, hides leftover entries and may expand the type passed in UIMaterialData. Clicking a type
 * toggles its dungeon panel with a scale tween. mCanClick blocks further clicks until
 * OnTweenScaleOver reports that the tween ended.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIMaterial : UIBase
{
	public UITable mFbGrid;
	public UIMaterialTable mTableController;
	public GameObject mFbItem;

	bool mCanClick = true;

	public void OnFbTypeClick(MaterialFBType fbType)
	{
		if(!mCanClick)
		{
			return;
		}

		mCanClick = false;

		fbType.IsActive = !fbType.IsActive;

		PlayTweenScale(fbType.mFb.GetComponent<TweenScale>(), fbType.IsActive);

		if(fbType.IsActive)
		{
			//锁定试图落脚点
			mTableController.SetViewItem(fbType.transform);

			fbType.Open();
		}
	}

	public void OnTweenScaleOver(GameObject obj)
	{
		//拿开试图落脚点
		mTableController.ClearViewItem();

		mCanClick = true;

		// A panel that has shrunk to zero width is deactivated.
		if(obj.transform.localScale.x==0.0f)
		{
			obj.SetActive(false);
		}
	}

	void PlayTweenScale(TweenScale ts, bool active)
	{
		if(!ts.gameObject.activeSelf)
		{
			ts.gameObject.SetActive(true);
		}

		// The tween starts from the current scale, so it works from either state.
		float now=ts.transform.localScale.x;

		float to= active ? 1.0f : 0.0f;
		
		Mathf.Abs(now-to);
		
		ts.from.x = now;
		
		ts.to.x = to;
		
		ts.ResetToBeginning();
		
		ts.enabled = true;
	}

	public override void OpenWindow(UIFont font, UIInfo info)
	{
		base.OpenWindow(font, info);

		int type = 0;

		UIMaterialData data = info.mUIData as UIMaterialData;

		if(data != null)
		{
			// Without UIMaterialData the type stays 0, so a panel auto-opens only when a type id
			// matches.
			type = data.SelFBType;
		}

		MaterialFBType selType = null;

		List<int> lstTypes = UIMaterialInfo.Instance.GetMaterialTypeList();

		int i=0;

		for(; i < lstTypes.Count; i++)
		{
			MaterialType materialType;
			if(UIMaterialInfo.Instance.TryGetMaterialType(lstTypes[i], out materialType))
			{
				MaterialFBType item = GetFbItem(i, lstTypes[i]);

				item.Init(lstTypes[i]);

				if((lstTypes[i] == type))
				{
					selType = item;
				}
			}
		}

		for(; i < mFbGrid.transform.childCount; i++)
		{
			mFbGrid.transform.GetChild(i).gameObject.SetActive(false);
		}

		mFbGrid.repositionNow = true;

		if(selType)
		{
			if(gameObject.activeInHierarchy)
			{
				// Coroutines start only on active objects, so an active window opens the type a
				// frame later and an inactive one does it at once.
				StartCoroutine(DelayOpen(selType));
			}
			else
			{
				OnFbTypeClick(selType);
			}
		}
	}

	IEnumerator DelayOpen(MaterialFBType type)
	{
		yield return null;
		
		OnFbTypeClick(type);
	}

	MaterialFBType GetFbItem(int index, int nId)
	{
		MaterialFBType item = null;

		// Existing children are reused by index, and a new one is instantiated only when the table
		// has too few.
		if(index < mFbGrid.transform.childCount)
		{
			item = mFbGrid.transform.GetChild(index).GetComponent<MaterialFBType>();

			item.gameObject.name = "fbItem_" + nId;

			item.gameObject.SetActive(true);
		}
		else
		{
			GameObject fbObj = Instantiate(mFbItem, mFbGrid.transform, "fbItem_" + nId);
			
			item = fbObj.GetComponent<MaterialFBType>();
			
			item.gameObject.SetActive(true);
		}

		return item;
	}
}
