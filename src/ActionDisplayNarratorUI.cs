/*
 * Describes a narrator display node according to whether its open flag is set.
 */
using UnityEngine;
public class ActionDisplayNarratorUI : ActionMonoGeneric<ActionDisplayNarratorNode, ActionDisplayNarratorUI>
{
    public override string GetDescString()
    {
        return string.Format("{0}UI旁白", node.open ? "打開" : "關閉");
    }
}
