/*
 * Opens or closes the boss view with a name and description when the node begins, then ends at
 * once. Releasing this node's resources closes the view whatever the open flag was, so an opened
 * view is shut when the node is released.
 */
using UnityEngine;
using System;
[System.Serializable]
public class ActionDisplayBossUINode : ActionNodeGeneric<ActionDisplayBossUINode, ActionDisplayBossUI>
{
    public string bossName;
    public string bossDesc;
    public bool open;

    public ActionDisplayBossUINode()
        : base("DisplayBossUI") { }

    protected override void OnBegin()
    {
        DisplayBossUI(open, bossName, bossDesc);
        EndAction();
        base.OnBegin();
    }

    public override void Load(ActionLoader loader)
    {
        // Read failures are logged and swallowed; fields not yet read keep their previous values,
        // so a truncated record still loads partway.
        try
        {
            bossName = loader.LoadString();
            bossDesc = loader.LoadString();
            open = loader.LoadBool();
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
        }
    }

    public override void Save(ActionLoader loader)
    {
        loader.SaveString(bossName);
        loader.SaveString(bossDesc);
        loader.SaveBool(open);
    }
    protected override void ReleaseResourceImpl()
    {
        UIBossViewData.Close();
    }
    protected void DisplayBossUI(bool open, string name, string desc)
    {
        if (open)
        {
            UIBossViewData.Open(name, desc);
        }
        else
        {
            UIBossViewData.Close();
        }
    }

}
public class ActionDisplayBossUI : ActionMonoGeneric<ActionDisplayBossUINode, ActionDisplayBossUI>
{
    public override string GetDescString()
    {
        return string.Format("{0}bossui", node.open ? "打開" : "關閉");
    }
}
