/*
 * Task target for escorting an NPC. Register adds the template's menu on its camp map and
 * UnRegister removes it, with Load choosing between them from the saved task value. GetDesc
 * follows the escorted NPC live when it can be found.
 */
using UnityEngine;

public class ProtectNpc : TaskTarget
{
	protected int mNpcTemplateId;
	protected string szMapArea;
	protected string mDynamicDesc;
	protected string mStaticDesc;
	protected bool mDone;
	
	public override string GetTargetName()
	{
		return "ProtectNpc";
	}
	
	public override void Init(params object[] values)
	{
		mDone = false;
		// The config values are sparse: indices 0, 8, 18 and 19 are read, so at least 20 values
		// are needed.
		mNpcTemplateId = System.Convert.ToInt32((string)values[0]);
		szMapArea = (string)values[8];
		mDynamicDesc = (string)values[19];
		mStaticDesc = (string)values[18];
	}
	
	public override int Load(int groupId, int startTaskId)
	{
		mDone = Player.me.GetTaskValue(groupId, startTaskId) > 0;
		if (!IsDone())
		{
			Register();
		}
		else
		{
			UnRegister();
		}
		return 1;
	}
	
	public override void Start()
	{
		mDone = false;
		Register();
	}

	public override bool IsDone()
	{
		return mDone;
	}
	
    public override string GetDesc()
    {
        if (Player.me.mProtectNPC > 0)
        {
            int protectID = Player.me.mProtectNPC;
            Npc npc = Player.me.FindNpc((_mainNpc, _npc) => { return _npc.id == protectID; });
            if (npc != null)
            {
                int mapId = Player.me.GetCampMap(szMapArea);
                MapSettingInfo mapSetting = MapManager.Instance.GetMapSettingInfo(mapId);
                if (mapSetting != null)
                {
                    Vector3 pos = npc.GetPosition();
                    // Builds a pos link from the NPC's world position minus the map offsets: x 150
                    // with offsetX 100 gives 50. If the NPC or the map setting is missing, the
                    // configured description is used instead.
                    return string.Format("[pos= ,{0},{1},{2}]", szMapArea, (int)(pos.x - mapSetting.offsetX), (int)(pos.z - mapSetting.offsetY));
                }   
            }
        }

        if (string.IsNullOrEmpty(mDynamicDesc))
            return "";

        return mDynamicDesc;
	}
	
	public override string GetStaticDesc()
	{
		if (string.IsNullOrEmpty(mStaticDesc))
            return "";

        return mStaticDesc;
	}
	
	public override void Close(string reason)
	{
		UnRegister();
	}
	
	public override void Register()
	{
		task.AddNpcMenu(mNpcTemplateId, Player.me.GetCampMap(szMapArea));
	}
	public override void UnRegister()
	{
		task.RemoveNpcMenu(mNpcTemplateId);
	}
}
