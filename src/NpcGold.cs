/// <summary>
/// Tracks an NPC's gold tier by NPC id and applies the tier's run speed to that NPC. SetGoldType
/// does nothing if the NPC is missing or the type is negative, unchanged or unknown. Otherwise it
/// subtracts the old template's mRunSpeed before adding the new one, so a change from 10 to 25 nets
/// +15, then refreshes the title display. Init sets the type to 0 without touching speed.
/// </summary>
public class NpcGold
{
    public void Init(uint nId)
    {
        mNpcId = nId;
        mGoldType = 0;
        mSkill5ID = 0;
        mSkill5Level = 0;
    }

    public void SetGoldType(int type)
    {
        Npc npc = NpcSet.instance.GetNpc(mNpcId);
        NpcGoldTemplateInfo newGoldType = NpcSetting.GetNpcGoldTemplateInfo(type);
        if (npc == null || type < 0 || type == mGoldType || newGoldType == null)
            return;

        NpcGoldTemplateInfo oldGoldType = GetGoldTypeInfo();
        if (oldGoldType != null)
        {
            npc.currentRunSpeed -= oldGoldType.mRunSpeed;
        }

        npc.currentRunSpeed += newGoldType.mRunSpeed;
        mGoldType = type;

        if(ActorTitleShowMgr.Instance != null)
            ActorTitleShowMgr.Instance.RefreshActorTitle(npc);
    }
    public int GetGoldType()
    {
        return mGoldType;
    }
    public NpcGoldTemplateInfo GetGoldTypeInfo()
    {
        return NpcSetting.GetNpcGoldTemplateInfo(mGoldType);
    }

    private uint mNpcId;
    private int mGoldType;
    private ushort mSkill5ID;
    private int mSkill5Level;
}
