/*
 * Holds two reward tables read from tab files, weal items and weal box items, and looks entries up
 * by pool and award id. GetBoxItemList returns num entries for a box: a random draw without
 * repeats when the pool is larger, otherwise the whole pool padded with random fill eligible
 * entries and then shuffled.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class WealItemSetting : Singleton<WealItemSetting>
{
	public class WealItem
	{
		public int nAwardPool;  //奖励池编号
		public int nAwardId;    //奖励编号
		public ItemIndex rewardItem;//奖励物品
		public int nCount;      //奖励数量
		public int Probability; //几率
		public int UnUseForFill;//(1/0):填充UI时不显示该物品
		public int IsBlinblin;  //闪光标记
	}

	private List<WealItem> _ItemList = new List<WealItem>();


	public  WealItem[] GetItemList(int poolId)
	{
		List<WealItem> ls = new List<WealItem>();

		for (int i = 0; i < _ItemList.Count; i++ )
		{
			//过滤真实掉落的物品
			if (_ItemList[i].nAwardPool == poolId && _ItemList[i].nAwardId <= 25)
			{
				ls.Add(_ItemList[i]);
			}
		}

		return ls.ToArray();
	}


	public  WealItem[] GetUseForFillList(int poolId)
	{
		WealItem[] list = GetItemList(poolId);

		List<WealItem> ls = new List<WealItem>();

		for (int i = 0; i < _ItemList.Count; i++)
		{
			if (_ItemList[i].nAwardPool == poolId && _ItemList[i].UnUseForFill == 0)
			{
				ls.Add(_ItemList[i]);
			}
		}

		// Only the counts are compared; e.g. a pool of five rows with ids 1 to 5, all fill
		// eligible, gives 5 and 5 and returns the id filtered list.
		if (ls.Count == list.Length) //全可用
		{
			return list;
		}

		return ls.ToArray();
	}
	
	public  WealItem GetItemById(int nId, int genId)
	{
		for (int i = 0; i < _ItemList.Count; i++)
		{
			if (_ItemList[i].nAwardId == nId && _ItemList[i].nAwardPool == genId)
			{
                return _ItemList[i];
			}
		}

		return null;
	}


	public void Load(byte[] bytes)
	{
		LoadWealItem(bytes, _ItemList);
	}


	private void LoadWealItem(byte[] bytes, List<WealItem> list)
	{
		TabFileEx tabFile = new TabFileEx(bytes);
		// Clears the target first so each load replaces that table; data rows are read from row 3
		// through GetHeight inclusive.
		list.Clear();

		int iMax = tabFile.GetHeight();
		for (int i = 3; i <= iMax; ++i)
		{
			WealItem wealItem = new WealItem();
			wealItem.nAwardPool = tabFile.GetInteger(i, "AwardPool");
            wealItem.nAwardId = tabFile.GetInteger(i, "AwardID");
            
			int G = tabFile.GetInteger(i, "G");
			int D = tabFile.GetInteger(i, "D");
			int P = tabFile.GetInteger(i, "P");
			int L = tabFile.GetInteger(i, "L");
			wealItem.rewardItem = ItemIndex.CreateNew(G, D, P, L);
			wealItem.nCount = tabFile.GetInteger(i, "Cnt");
            wealItem.Probability = tabFile.GetInteger(i, "Probability");
            wealItem.UnUseForFill = tabFile.GetInteger(i, "UnUseForFill");
            wealItem.IsBlinblin = tabFile.GetInteger(i, "IsBlinblin");
			list.Add(wealItem);
		}
	}

    List<WealItem> mWealBoxItems = new List<WealItem>();

    public void LoadWealBoxItems(byte[] bytes)
    {
        LoadWealItem(bytes, mWealBoxItems);
    }

    public WealItem[] GetBoxItemList(int poolId,int num)
    {
        List<WealItem> list = mWealBoxItems.FindAll(x => x.nAwardPool == poolId);
        if (list.Count == 0)
        {
            Debug.LogErrorFormat("not find poolId {0}",poolId);
            return list.ToArray();
        }

        List<WealItem> newList;
        if (list.Count > num)
        {
            newList = new List<WealItem>();
            int max = list.Count;
            while (newList.Count < num)
            {
                int idx = UnityEngine.Random.Range(0, max);
                newList.Add(list[idx]);
                if (idx != max - 1)
                {
                    WealItem tmp = list[idx];
                    list[idx] = list[max - 1];
                    list[max - 1] = tmp;
                }
                max = max - 1;
            }
            return newList.ToArray();
        }

        // Padding draws only entries with UnUseForFill 0, falling back to the whole pool when none
        // qualify; repeats are allowed.
        List<WealItem> filter = list.FindAll(x => x.UnUseForFill == 0);
        if (filter.Count == 0)
        {
            Debug.LogError("not have enough reward for fill ui,please check setting.");
            filter = list; //用所有
        }

        //补充List
        while(list.Count < num)
        {
            int idx = UnityEngine.Random.Range(0, filter.Count);
            list.Add(filter[idx]);
        }

        //打散
        for(int i = num; i > 1 ;i--)
        {
            int idx = UnityEngine.Random.Range(0, i);
            if (idx != i - 1)
            {
                WealItem tmp = list[idx];
                list[idx] = list[i-1];
                list[i-1] = tmp;
            }
        }

        return list.ToArray();

    }

    public WealItem GetWealBoxItem(int poolId,int awardId)
    {
        for (int i = 0; i < mWealBoxItems.Count; i++)
        {
            WealItem item = mWealBoxItems[i];
            if (item.nAwardPool == poolId && item.nAwardId == awardId)
            {
                return item;
            }
        }
        return null;
    }
}
