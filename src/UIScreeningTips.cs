/*
 * Popup that previews a reward box. Init looks up the box for the current screening and the given
 * id, fills four grid slots with its rewards and their counts, and raises them to the top layer.
 * Clicking btnTips hides the popup again.
 */
using UnityEngine;

public class UIScreeningTips : MonoBehaviour
{
	public UIGrid mUIGrid;
	public UIBase mUIBase;

	public void Init(int id)
	{
		this.gameObject.SetActive (true);
		ScreeningboxData data = ScreeningboxDataMgr.Get (Screening.instance.GetScreening (), id);
		if (data == null) {
			return;
		}

		// Hides every child first, so only the slots filled below remain visible.
		for(int i = 0; i < mUIGrid.transform.childCount; i++)
		{
			mUIGrid.GetChild(i).gameObject.SetActive(false);
		}

		// Always fills four slots from szAward[0] to szAward[3]. A slot is created through the
		// prop item manager only when GetChild returns null for that index.
		for(int i = 0; i < 4; i++)
		{
			UIPropItem propItem;
			
			if(mUIGrid.GetChild(i) == null)
			{
				propItem = UIPropItemMgr.Instance.GetPropItem(mUIBase, mUIGrid.transform, Vector3.zero, "", "NGUI",true);
			}
			else
			{
				propItem = mUIGrid.GetChild(i).GetComponent<UIPropItem>();
			}
			
			propItem.gameObject.SetActive(true);


			ItemIndex awardIndex = data.szAward[i].index;
			
			
			Item newItem = ItemSetting.CreateItem(awardIndex);
			
			if (newItem != null)
			{
				newItem.count = data.szAward[i].num;
				propItem.Init(newItem,0,(uint)UIPropItem.ITEM_SHOW_STATE.COUNT);
				propItem.FastSetClickDefault();
				propItem.gameObject.SetActive(true);
				propItem.gameObject.layer = Layers.Top;
			}
		}
		mUIGrid.Reposition();
	}

	public void OnClickEvent(GameObject go)
	{
		string[] ss = go.name.Split('_');
		
		switch (ss[0])
		{
		case "btnTips":
		{
			this.gameObject.SetActive (false);
		}break;
		}
	}
}
