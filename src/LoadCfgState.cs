/*
 * Loads configuration at startup. While the client logo is still up it only waits for the login
 * background texture and for permission to close the logo. After that it starts table, atlas and
 * icon loading once. Each frame it then checks whether all four loads have finished before popping
 * itself and switching to LoadNtModulState.
 */
using UnityEngine;

public class LoadCfgState : GameState
{
    public override void OnEnter()
    {
        Debug.Log(this.Name());
        SceneLoading.Instance.InitLoginBackground(GameClient.mCustomLogoInfo);
    }

    public override void Update()
    {
        if (Client.Instance.logo != null)
        {
            if (SceneLoading.Instance.backGroundTex != null && SceneLoading.Instance.backGroundTex.mainTexture != null && Client.Instance.canCloseLogo)
            {
                Client.Instance.CloseLoGo();
                SceneLoading.Instance.EnableLoading();
            }
            return;
        }
        // bInit makes the loads start only once across frames.
        if (!this.bInit)
        {
            this.bInit = true;
            TableMgr.Instance.StartLoad();
            UIManager.Instance.InitBaseAtlas();
            DynamicAtlasMgr.Instance.LoadIconAsset();
        }
        SceneLoading.Instance.tips.text = "載入配置中";
        // All four must hold at once: no tables pending, the common atlas present, the Lua script
        // finished and the icon asset loaded.
        if (TableMgr.Instance.mCount <= 0 && UIManager.ms_uicommon_atlas != null && LuaScriptBehaviour.instance.finished && DynamicAtlasMgr.Instance.IsIconAssetLoadOver)
        {
            StateManager.Instance.PopState();
            StateManager.Instance.ChangeState("LoadNtModulState");
        }
    }

    private bool bInit;
}
