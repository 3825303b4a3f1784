/*
 * Holds one title entry's item id, name, transform, Npc and key; ClearAllData resets every field
 * so the record can be reused.
 */
using UnityEngine;

public class TitleInfo
{
    public uint mItemID = 0;
    public string mItemName = string.Empty;
    public Transform mItemObj = null;
    public Npc mNpc = null;
    public string mKey = string.Empty;
    

    public void ClearAllData()
    {
        mItemID = 0;
        mItemName = string.Empty;
        mItemObj = null;
        mNpc = null;
        mKey = string.Empty;
    }

    public void Destroy()
    {
    }
}
