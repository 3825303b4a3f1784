/*
 * Task target that plays a cutscene from a named asset bundle once the player is on the configured
 * map. Load registers or unregisters depending on the saved task value, and Start always
 * registers. Each Register call starts its own coroutine on the game client, which waits for the
 * map and then plays the cutscene.
 */
using UnityEngine;
using System.Collections;

public class Cutscene : TaskTarget
{
    protected string szMapArea;
    protected string szAbName;
    protected string szCutSceneName;

    protected string mStaticDesc;
    protected string mDynamicDesc;
    protected bool mDone;

    public override string GetTargetName()
    {
        return "Cutscene";
    }

    public override void Init(params object[] values)
    {
        szMapArea = (string)values[0];
        szAbName = (string)values[1];
        szCutSceneName = (string)values[2];
    }

    public override int Load(int groupId, int startTaskId)
    {
        mDone = Player.me.GetTaskValue(groupId, startTaskId) > 0;
        if (IsDone())
            UnRegister();
        else
            Register();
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

    public override void Close(string reason)
    {
        base.Close(reason);
        UnRegister();
    }

    public override string GetDesc()
    {
        return "none";
    }

    public override string GetStaticDesc()
    {
        return mStaticDesc;
    }

    public override void Register()
    {
        GameClient.Instance.StartCoroutine(PlayCutScene());
    }

    private IEnumerator PlayCutScene()
    {
        // An empty area skips the wait and plays at once. Otherwise the camp map id is looked up
        // once and compared with the current map every frame until they match.
        if (!string.IsNullOrEmpty(szMapArea))
        {
            int mapId = Player.me.GetCampMap(szMapArea);
            while (mapId != LevelManager.currentMapId)
            {
                yield return null;
            }   
        }
        ResourceManager<GameObject, CutSceneMgr>.GetInstance().PlayCutScene(szAbName, szCutSceneName);
    }
}
