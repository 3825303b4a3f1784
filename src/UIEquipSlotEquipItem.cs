/*
 * Shows an equipment entry through the base SetItem, then fills mGemGrid with one icon per gem
 * slot, up to the equipment's slotNum.nMax. A set gem shows its own icon, while an empty open
 * slot, a locked slot and any other state each get a fixed sprite from the common atlas. Existing
 * grid children are reused before mGemTemp is cloned, and unused children are hidden.
 */
using Engine;

public class UIEquipSlotEquipItem : UIEquipDevelopItemBase
{
	public UIGrid mGemGrid;
	public UIPropItem mGemTemp;
	
	public override void SetItem(Item item, params object[] p)
	{
		base.SetItem(item, p);
		
		// Counted before any cloning, so the closing loop hides only original children that were
		// not reused.
		int count = mGemGrid.transform.childCount;
		int cur = 0;
		if (item.gemData != null)
		{
			int slotNum = (item.info as ItemSetting.BASICPROP_EQUIPMENT).slotNum.nMax;
			for (int i = 0; i < item.gemData.Length; i++)
			{
				EquipGemData data = item.gemData[i];
				// Entries past slotNum are skipped entirely; for example, 4 gem entries with nMax
				// 3 give three icons.
				if (i < slotNum)
				{
					UIPropItem itemTemp = null;
					if (cur < count)
					{
						itemTemp = mGemGrid.transform.GetChild(cur++).GetComponent<UIPropItem>();
						itemTemp.gameObject.SetActive(true);
					}
					else
					{
						itemTemp = UIBase.Instantiate(mGemTemp.gameObject, mGemGrid.transform, mGemTemp.name).GetComponent<UIPropItem>();
					}
				
					if (data.mGemSlotState == EquipGemSlotState.Open)
					{
						if (data.mGem != null)
						{
							itemTemp.Init(data.mGem, 0, 0);
						}
						else
                        {
							itemTemp.ResetUI();
							itemTemp.mIcon.atlas = UIManager.ms_uicommon_atlas;
							itemTemp.mIcon.spriteName = "zjm_16";
						}
					}
					else if (data.mGemSlotState == EquipGemSlotState.Lock)
                    {
						itemTemp.ResetUI();
						itemTemp.mIcon.atlas = UIManager.ms_uicommon_atlas;
						itemTemp.mIcon.spriteName = "c_99";
					}
					else
                    {
						itemTemp.ResetUI();
						itemTemp.mIcon.atlas = UIManager.ms_uicommon_atlas;
						itemTemp.mIcon.spriteName = "box_suoBg";
					}
				}
			}
		}
		while (cur < count)
           {
            mGemGrid.transform.GetChild(cur++).gameObject.SetActive(false);
        }
        mGemGrid.Reposition();
    }
}
