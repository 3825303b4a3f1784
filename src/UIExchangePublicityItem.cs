/*
 * Shows a commodity's remaining publicity time as a coloured countdown.
 */
using UnityEngine;

public class UIExchangePublicityItem : UIExchangeCommonItem {
	
	public UILabel mReviewTimeLable;
	
	public override void SetItem (Mall.CommodityItem item, params object[] p) 
	{
		base.SetItem (item, p);
		
		SetLeftTime();
	}
	
	public void SetLeftTime()
	{
		if(CurItem != null)
		{
			// LeftTime is compared with Time.realtimeSinceStartup, so it holds an end moment. For
			// example, 3725.4 s left gives 1 h, 2 min and 5 s, shown as 01:02:05.
			float leftTime = CurItem.LeftTime - Time.realtimeSinceStartup;
			int hour = (int)leftTime / 3600;
			int min = ((int)leftTime % 3600) / 60;
			int sec = (int)leftTime % 60;
			if(hour > 0)
			{
				mReviewTimeLable.text = string.Format("[00ff00]{0:00}:{1:00}:{2:00}[-]", hour, min, sec);
			}
			else if(min <= 10)
			{
				mReviewTimeLable.text = string.Format("[ff0000]0:{0:00}:{1:00}[-]", min, sec);
			}
			else
			{
				mReviewTimeLable.text = string.Format("[00ff00]0:{0:00}:{1:00}[-]", min, sec);
			}
		}
	}
}
