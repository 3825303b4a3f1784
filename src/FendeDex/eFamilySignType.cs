namespace FendeDex
{
    /// <summary>
    /// What the button of a family activity does: the first four match eActBtnClickEventType
    /// (go to an npc, open a window, use an item); showUIInSelfPage opens a page of the family
    /// window itself.
    /// </summary>
    public enum eFamilySignType
    {
        none,
        npcPos,
        openUI,
        useItem,
        showUIInSelfPage,
    }
}
