using UnityEngine;

/// <summary>
/// Automatic collecting for a task (the WithProcess targets): once started, and while the player
/// is neither collecting nor walking, it walks to and talks with the nearest npc within reach that
/// a task needs exclusively; with none left it stops by itself.
/// </summary>
public class AutoCollect
{
    const float SEARCH_DISTANCE = 20f;
    const float RETRY_INTERVAL = 1f;

    public static readonly AutoCollect instance = new AutoCollect();

    public bool autoCollect { get; private set; }

    private float mLastTryTime;

    public void StartCollect()
    {
        autoCollect = true;
        mLastTryTime = 0f;
    }

    public void StopCollect()
    {
        autoCollect = false;
    }

    public void FixedUpdate()
    {
        if (!autoCollect)
            return;
        Npc self = Player.me.GetNpc();
        if (self == null || self.IsInCollect() || Player.me.mAutoPathState.bAutoPathing)
            return;
        if (Time.time - mLastTryTime < RETRY_INTERVAL)
            return;
        mLastTryTime = Time.time;

        Npc target = Player.me.FindNpc((me, npc) => npc.kind == NpcKind.Dialoger
            && TaskManager.Instance.CheckExclusiveDialogOnNpc(npc.tempID)
            && GameUtils.GetNpcDistance(me, npc) <= SEARCH_DISTANCE);
        if (target == null)
        {
            StopCollect();
            return;
        }
        Player.me.TalkTo(target);
    }
}
