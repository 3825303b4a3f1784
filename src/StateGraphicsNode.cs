/// <summary>
/// The look of a state shown on an NPC: the effect, how long it still shows and its priority.
/// </summary>
public class StateGraphicsNode
{
    public int stateGraphics;
    public bool isPassive;
    public float leftTime;
    public float totalTime;
    public int statePriority;
}
