/*
 * Fills a tab's labels with the tab name from the first profit entry of a fund type. The tab id
 * comes from the object name, and the labels are set only when that sub-activity is open.
 */
using UnityEngine;
using System.Collections.Generic;

public class SetTabName : MonoBehaviour {
    public int nType = (int)DCMainType.MINOR_TYPE_ACTIVITY;

    public UILabel mDes;

    public UILabel mSelectDes;

	void Awake () 
    {
        // An unassigned label falls back to the UILabel on the first child; both fallbacks use the
        // same child.
        if (mDes == null)
        {
            mDes = transform.GetChild(0).GetComponent<UILabel>();
        }
        if (mSelectDes == null)
        {
            mSelectDes = transform.GetChild(0).GetComponent<UILabel>();
        }
        string[] sArray = gameObject.name.Split('_');

        // The name must have an integer after the first underscore, as in Tab_9 giving 9, or
        // parsing throws.
        int id = int.Parse(sArray[1]);
        bool open = UIManager.Instance.mUIMain.activeSubAct(nType, id);
        if (open)
        {
            eFunctionType type = ConfigMgr.FT_NEW_JJFUND;
            // Same mapping as UIInvestFund.InitSubPage: 8 and 9 pick two fund types, and any other
            // id picks the third.
            switch (id)
            {
                case 8:
                    type = ConfigMgr.FT_NEW_JJFUND;
                    break;
                case 9:
                    type = ConfigMgr.FT_NEW_ZYFUND;
                    break;
                default:
                    type = ConfigMgr.FT_NEW_ZCFUND;
                    break; 
            }
            // Looks up the profit list for fund id 1; a null or empty list leaves the labels
            // untouched.
            List<GrandceremonySettings.ProfitData> list = Singleton<GrandceremonySettings>.Instance.GetProfitList(type, 1);
            if (list != null && list.Count > 0)
            {
                mDes.text = list[0].mTabName;
                mSelectDes.text = list[0].mTabName;
            }
        }
	}
}
