/*
 * After base Init, sets a publicity type tab's sub type list. Equipment gets a one-entry list and
 * other types fetch theirs by id. Any non-empty list marks the tab as not directly selectable.
 */
using UnityEngine;
using Mall;
using System.Collections.Generic;

public class UIExchangePublicityTypeItem : UIExchangeBuyTypeItem {

	public override void Init (eExchangeBuyType buyType, int id, bool sel)
	{
		base.Init (buyType, id, sel);
		if(buyType == eExchangeBuyType.Equipment)
		{
			SubTypeList = new List<int>();
			SubTypeList.Add(2);
		}
		else
		{
			SubTypeList = Singleton<ExchangeMgr>.Instance.GetBuyCustomSubTypeList(id);
		}
		if(SubTypeList != null && SubTypeList.Count > 0)
		{
			CanSel = false;
		}
	}
}
