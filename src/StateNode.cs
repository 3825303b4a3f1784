using System.Collections.Generic;

/// <summary>
/// A state a skill put on an NPC: the skill and who cast it, the attributes it changes (times
/// how often it is stacked) and how long it still lasts. A passive state never runs out.
/// </summary>
public class StateNode
{
    public int skillId;
    public int skillLevel;
    public int launcher;
    public bool isPassive;
    public float leftTime;
    public float totalTime;
    public List<MagicAttrib> stateMagic;
    public int superPoseCnt;
}
