/*
 * Keeps the player near an escorted NPC while auto-task is on. On each fixed update, at most once
 * per 1.2 seconds, it looks up the NPC whose id is the player's protect id. If that NPC is more
 * than 3 units away, it stops auto-fight and sends a path request to the NPC's position on the
 * current map. The path callback rewinds the timer so the next check is not held back.
 */
using UnityEngine;

//跟随定位
public class AutoProtect
{
    const int FOLLOW_DISTANCE = 3;

    public static readonly AutoProtect instance = new AutoProtect();

    protected float mLastSendRunTime;

    private MapPos fromPos = new MapPos();

    /// <summary>
    /// True only while auto-task is on and the player's protect NPC id is positive, so zero or a
    /// negative id means nothing to follow.
    /// </summary>
    public bool protecting { get { return AutoTask.autoTask && (Player.me.mProtectNPC > 0); } }

    public void FixedUpdate()
    {       
        if (!AutoTask.autoTask)
            return;

        if (!protecting)
            return;

        // Throttles the lookup and path request: with a last send at 10.0, the next one runs on
        // the first fixed step after 11.2.
        if (Time.time - mLastSendRunTime > 1.2f)
        {
            mLastSendRunTime = Time.time;

            int protectID = Player.me.mProtectNPC;
            Npc p = Player.me.FindNpc((_mainNpc, _npc) => _npc.id == protectID);

            if (p != null)
            {
                float dis = GameUtils.GetNpcDistance(Player.me.GetNpc(), p);
                if (dis > FOLLOW_DISTANCE)
                {
                    // Any running auto-fight is stopped before the path request, and the NPC's
                    // world x and z become the map x and y of the path target.
                    if (AutoFight.instance.autoFight)
                        AutoFight.instance.StopFight();

                    Vector3 pos = p.GetPosition();
                    this.fromPos.mapId = LevelManager.currentMapId;
                    this.fromPos.posX = pos.x;
                    this.fromPos.posY = pos.z;

                    AutoPath.GotoPos(this.fromPos, new AutoPathCallBack(AutoPathCB));
                }
            }
        }
    }

    private void AutoPathCB(int param)
    {
        // Sets the last send time 1.2 seconds back, whatever param is, so the next fixed step
        // passes the throttle check at once.
        this.mLastSendRunTime = Time.time - 1.2f;
    }

    /// <summary>
    /// Returns true when the enemy stands more than 3 units from the protected NPC, and false if
    /// either one is missing or is within range.
    /// </summary>
    private bool FiltEnemy(Npc enemy)
    {
        int protectID = Player.me.mProtectNPC;
        Npc p = Player.me.FindNpc((_mainNpc, _npc) => _npc.id == protectID);
        if (p != null && enemy != null)
        {
            float dis = GameUtils.GetNpcDistance(enemy, p);
            if (dis > FOLLOW_DISTANCE)
                return true;
        }
        return false;
    }
}
