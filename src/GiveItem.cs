/*
 * Task target for handing items to an NPC. Init parses the item description into parallel lists of
 * item indices and counts, and Register adds a menu entry for the NPC on its camp map. Load keeps
 * the menu while the saved task value is 0 and removes it otherwise. UnRegister also stops the
 * automatic main task of the owning task.
 */
using UnityEngine;
using System.Collections.Generic;

public class GiveItem : TaskTarget
{
    protected int mNpcTemplateId;
    protected string szMapArea;
    protected string mOption;
    protected string mMsg;
    protected string mItemDesc;
    protected string mDynamicDesc;
    protected string mStaticDesc;

    public List<ItemIndex> giveItems = new List<ItemIndex>();
    public List<int> giveItemsCount = new List<int>();

    protected bool mDone;

    public override string GetTargetName()
    {
        return "GiveItem";
    }

    public override void Init(params object[] values)
    {
        mDone = false;
        // Index 4 is skipped; at least eight values are needed.
        mNpcTemplateId = System.Convert.ToInt32((string)values[0]);
        szMapArea = (string)values[1];
        mOption = (string)values[2];
        mMsg = (string)values[3];
        mItemDesc = (string)values[5];
        mStaticDesc = (string)values[6];
        mDynamicDesc = (string)values[7];
        InitGiveItems(mItemDesc);
    }

    //任务道具数据加载
    public void InitGiveItems(string itemDesc)
    {
        try
        {
            // Braces are stripped so the description splits into plain fields. For example,
            // "{a,1,2,3,4,b,5}" gives an item index built from 1,2,3,4 and a count of 5, while
            // fields 0 and 5 are ignored.
            itemDesc = itemDesc.Replace("{", string.Empty);
            itemDesc = itemDesc.Replace("}", string.Empty);

            string[] items = itemDesc.Split(',');

            ItemIndex itemindex = ItemIndex.CreateNew(int.Parse(items[1]), int.Parse(items[2]),
                int.Parse(items[3]), int.Parse(items[4]));
            int nCount = int.Parse(items[6]);
            // Both adds run only after every parse has succeeded. A bad or short description
            // therefore logs an error and leaves giveItems and giveItemsCount the same length.
            giveItems.Add(itemindex);
            giveItemsCount.Add(nCount);
        }
        catch (System.Exception)
        {
            Debug.LogError("交道具任務配置錯誤");
        }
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

        if (task != null)
            AutoTask.StopAutoMainTask(task.taskId);
    }
}
