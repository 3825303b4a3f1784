/*
 * Game state that polls the updater each frame. Once GameInit's updater reports its check over, it
 * starts GameClient's system setup, then after InitOver it requests the loading UI. When
 * SceneLoading.Instance exists, it switches to the state name the updater returns. The two flags
 * keep the one-time steps from repeating on later frames.
 */
using System;

using UnityEngine;

public class UpdateState : GameState {

    public override void OnEnter()
    {
        Debug.Log(Name());
    }


    public override void OnExit()
    {

    }

    void InitAfterUpdate()
    {

    }
    bool initSystem = false;
    bool loadLoading = false;
    public override void Update()
    {
        if(GameInit.instance.mUpdater.CheckUpdateOver())
        {
            if(!initSystem)
            {
                GameClient.Instance.InitSystem();
                initSystem = true;                
            }

            if(GameClient.Instance.InitOver)
            {
                if (!loadLoading)
                {
                    loadLoading = true;
                    ResourceManager<UnityEngine.Object, ManyMgrs.SimpleGeneralResMgr>.GetInstance().Load("ui/uiloading", "uiloading", new ResourceLoadCallback(OnResourceLoadCallback),null,true);
                }

                // ChangeState replaces this state on top of the stack, which ends these per-frame
                // checks.
                if(SceneLoading.Instance)
                    StateManager.Instance.ChangeState(GameInit.instance.mUpdater.ChangeState());                
            }
        }
    }

    /// <summary>
    /// Parents the loaded loading UI under the UI root and resets its local position, scale and
    /// rotation. A null result is ignored.
    /// </summary>
    void OnResourceLoadCallback(UnityEngine.Object obj, string abName, string resName, object arg)
    {
        if (obj != null)
        {
            Transform trans = (obj as GameObject).transform;
            trans.parent = GameInit.instance.mUIRoot;
            trans.localPosition = Vector3.zero;
            trans.localScale = Vector3.one;
            trans.localRotation = Quaternion.Euler(Vector3.zero);
            trans.name = resName;
        }
    }
}
