/*
 * Tracks how many drops of an item from a given NPC were collected against a configured need. Init
 * resolves the NPC name from its template and the item name from an item index. Load and Start
 * resolve the map name for the player's camp. Both descriptions are assembled from localized
 * strings, with the map part shown only when the camp map id is nonzero.
 */
using System;

# region 杀死指定NPC取得道具
public class TargetKillNpc4Item : TaskTarget
{
	public override string GetTargetName()
	{
		return "TargetKillNpc4Item";
	}
	public override void Init(params object[] values)
	{
		int templateId = Convert.ToInt32((string)values[0]);
		// When no template is found mNpcName stays null, and string.Format later prints it as
		// empty.
		NpcTemplate npcTemplate = NpcSet.instance.GetNpcTemplate(templateId, SERIES_TYPE.series_none, 0);
		if (npcTemplate != null)
		{
			mNpcName = npcTemplate.szName;
		}
		szMapArea = (string)values[1];
		// Braces and commas are trimmed from the ends, so "{1234,}" becomes "1234" before parsing.
		string itemStr = ((string)values[2]).Trim(new char[] { '{', '}', ',' });
		ItemIndex itemIndex = ItemIndex.CreateNew(20, 1, Convert.ToInt32(itemStr), 1);
		szItemName = ItemSetting.CreateItem(itemIndex).info.szName;
		// values[3], values[5] and values[6] are not read.
		mNeedCount = Convert.ToInt32((string)values[4]);
		mNameDesc = (string)values[7];
		// The static description is optional and only read when a ninth value exists.
		if (values.Length > 8)
		{
			mStaticDesc = (string)values[8];
		}
	}
	public override int Load(int groupId, int startTaskId)
	{
		// The map name depends on the player's camp, so it is resolved here and in Start rather
		// than in Init.
		mMapName = TaskManager.GetMapName(Player.me.GetCampMap(szMapArea));
		mCount = Player.me.GetTaskValue(groupId, startTaskId);
		return 1;
	}
	public override void Start()
	{
		base.Start();
		mMapName = TaskManager.GetMapName(Player.me.GetCampMap(szMapArea));
	}

	public override bool IsDone()
	{
		// With a need of 5 the target finishes when the count reaches 5; a need of 0 finishes at
		// once.
		return mCount >= mNeedCount;
	}

	public override string GetDesc()
	{
		string area = StringsMgr.GetString("KillNpc_0");
		if (Player.me.GetCampMap(szMapArea) != 0)
		{
			area += mMapName + StringsMgr.GetString("KillNpc_1");
		}
		// The dynamic text names mNameDesc and the need only, without the current count.
		area += string.Format(StringsMgr.GetString("KillNpc_3"), mNameDesc, szItemName, mNeedCount);
		return area;
	}

	public override string GetStaticDesc()
	{
		string area = StringsMgr.GetString("KillNpc_0");
		if (Player.me.GetCampMap(szMapArea) != 0)
		{
			area += mMapName + StringsMgr.GetString("KillNpc_1");
		}
		// The static text uses the template's NPC name and shows count against need.
		area += string.Format(StringsMgr.GetString("KillNpc_4"), mNpcName, szItemName, mCount, mNeedCount);

		if (!string.IsNullOrEmpty(mStaticDesc))
		{
			// The configured text goes on its own line above the generated progress.
			area = mStaticDesc + "\n" + area;
		}

		return area;
	}


    protected string szMapArea;
    protected string szItemName;
    protected string mMapName;
    protected string mNpcName;
    protected int mCount;
    protected int mNeedCount;

    protected string mNameDesc;
	protected string mStaticDesc;
}
#endregion
