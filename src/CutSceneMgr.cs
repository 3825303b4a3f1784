/*
 * Plays one cut-scene prefab at a time through the resource loader it inherits. PlayCutScene ends
 * whatever is current, announces a bundle load and requests the prefab. The static
 * OnCutSceneLoaded then instantiates it under this object and keeps it either as the current
 * CutScene or, when it has no CutScene component, as a common object. The stored end callback
 * fires once and is then cleared: when the scene ends, when loading yields nothing, or straight
 * away for a common object.
 */
using UnityEngine;
using System.Collections;
using System;

public class CutSceneMgr : ResourceManager<GameObject, CutSceneMgr>
{
    /// <summary>
    /// Sets the zero-reference limit to 1 instead of the base default of 8.
    /// </summary>
    protected override void OnInitManager(out ResourceManager<GameObject, CutSceneMgr>.ResManagerInitDesc desc)
    {
        desc = new ResourceManager<GameObject, CutSceneMgr>.ResManagerInitDesc();
        desc.maxZeroRefCnt = 1;
    }

    public CutScene GetCurrCutScene() { return _mCurrCutScene; }

    public void PlayCutSceneWithEnterEffects(string abName, string cutSceneName, string effectBundle, string effectName, float delayTime, CutSceneAniOver onContextEnd)
    {
        _onContextEnd = onContextEnd;
        StartCoroutine(PlayCutSceneWithEnterEffectsCoroutine(abName, cutSceneName, effectBundle, effectName, delayTime));
    }

    public void PlayCutScene(string abName, string cutSceneName)
    {
        // The names are recorded before loading starts, so asking again for the current or
        // still-loading scene returns here.
        if(_mCurrAb == abName && _mCurrName == cutSceneName)
        {
            return;
        }

        UITalkBase.StopCurTalkAudio();

        // EndCurr fires and clears the previous end callback, so that callback cannot carry over
        // to the new scene.
        EndCurr();

        _mCurrAb = abName;
        _mCurrName = cutSceneName;

        GameMessage<MSG_AssetBundleLoadCount>.Call(new MSG_AssetBundleLoadCount()
        {
            mType = MSG_AssetBundleLoadCount.ChangeType.Begin
        });
        // This is paired with the UnRegistWaitLoading at the top of OnCutSceneLoaded.
        LevelManager.RegistWaitLoading("CutSceneMgr");
        // Passing this as the callback argument lets the static OnCutSceneLoaded reach the
        // instance.
        Load(abName, cutSceneName, new ResourceLoadCallback(OnCutSceneLoaded), this);
    }

    public void PlayCutScene(string abName, string cutSceneName, CutSceneAniOver onContextEnd)
    {
        PlayCutScene(abName, cutSceneName);
        // The callback is set after the call so that EndCurr inside PlayCutScene does not fire it.
        // When the prefab is already cached, Load can run OnCutSceneLoaded synchronously before
        // this line. The early return for the same scene still replaces the callback here.
        _onContextEnd = onContextEnd;
    }


    public void DestroyCutscene(CutScene cutscene)
    {
        // The ended scene's bundle and asset names are sent to the server before the object is
        // destroyed.
        Networking.RemoteProcedureCall.CallServerScript("FBGameFunc", "EndCutScene", cutscene.curAbData.abName, cutscene.curAbData.resName);

        // _mCurrCutScene is not cleared here; EndCurr sets it to null after this call.
        DestroyImmediate(cutscene.gameObject);
        _mCurrAb = _mCurrName = string.Empty;
        GameMessage<MSG_EndPlayCutScene>.Call(new MSG_EndPlayCutScene());
        GameMessage<MSG_AssetBundleLoadCount>.Call(new MSG_AssetBundleLoadCount()
        {
            mType = MSG_AssetBundleLoadCount.ChangeType.End
        });
    }

    public void EndCurr()
    {
        if(_mCurrCutScene != null)
        {
            // The scene is destroyed before the end callback runs, so a callback that reads
            // IsPlaying sees false.
            DestroyCutscene(_mCurrCutScene);
            _mCurrCutScene = null;
        }
        
        if(_onContextEnd != null)
        {
            _onContextEnd();
            _onContextEnd = null;
        }

        DestroyCommonObj();
    }

    IEnumerator PlayCutSceneWithEnterEffectsCoroutine(string abName, string cutSceneName, string effectBundle, string effectName, float delayTime)
    {
        VisualEffect visualEffect = VisualEffectManager.GetInstance().CreateVisualEffect(effectBundle, effectName);
        if (visualEffect != null)
        {
            VfxDesc vfxDesc = visualEffect.VfxDescription;
            // The entry effect is fixed at a 4-second, non-looping run.
            vfxDesc.duration = 4f;
            vfxDesc.loop = false;
            visualEffect.VfxDescription = vfxDesc;
        }
        // Waits one frame at a time until the effect reports it is loaded. This is skipped when
        // creation returned null.
        while (visualEffect != null && !visualEffect.IsLoaded)
        {
            yield return null;
        }
        if (visualEffect != null)
            visualEffect.PlayAt(Vector3.zero, Quaternion.identity);

        yield return new WaitForSeconds(delayTime);

        // After delayTime only the common object is removed; the effect ends on its own 4-second
        // duration.
        DestroyCommonObj();
    }

    static void OnCutSceneLoaded(UnityEngine.Object rObj, string abName, string resName, object arg)
    {
        GameObject gObj = rObj as GameObject;
        LevelManager.UnRegistWaitLoading("CutSceneMgr");

        CutSceneMgr This = arg as CutSceneMgr;

    

        // On a failed load the names are cleared so the same scene can be requested again, and the
        // end callback still fires.
        if(gObj == null)
        {
            Debug.LogError("obj == null");
            This._mCurrAb = This._mCurrName = string.Empty;
            if(This._onContextEnd!=null)
            {
                This._onContextEnd();
                This._onContextEnd = null;
            }
            return;
        }

        if(gObj != null)
        {
            // This activates the loaded prefab asset itself, so the copy that Instantiate makes
            // below starts active.
            gObj.SetActive(true);
            GameMessage<MSG_StartPlayCutScene>.Call(new MSG_StartPlayCutScene() { bStart = true });
        }

        var GObj = Instantiate(gObj, This.transform);
        {
            CutScene cutscene = GObj.GetComponent<CutScene>();
            {
                // abData keeps the source prefab and its bundle and asset names, which
                // DestroyCutscene later sends to the server.
                CutSceneABData abData = new CutSceneABData(abName, resName, gObj);//记录下当前动画所属的ab
                if (cutscene != null)
                {
                    Debug.Log("_mCurrCutScene Name===" + GObj.name + "/" +resName);
                    This._mCurrCutScene = cutscene;
                    This._mCurrCutScene.curAbData = abData;
                }
                else
                {
                    Debug.Log("_mCommonObj Name===" + GObj.name + "/" + resName );
                    This._mCommonObj = GObj;
                    // A common object keeps only its instance, so the bundle reference is given
                    // back right away.
                    This.Release(abName, resName, gObj);
                }
                // For a common object, OnCreateCutScene finds no current CutScene and fires the
                // end callback at once, although the object remains until DestroyCommonObj.
                This.OnCreateCutScene();


                UIManager.Instance.CloseAllUI(false);
            }
        }
    }

    GameObject _mCommonObj = null;
    public void DestroyCommonObj()
    {
        if (_mCommonObj != null)
        {
            Destroy(_mCommonObj);
            _mCommonObj = null;
        }
    }


    /// <summary>
    /// Only a CutScene instance counts as playing; a common object does not.
    /// </summary>
    public bool IsPlaying { get { return _mCurrCutScene != null; } }

    private void OnCreateCutScene()
    {
        if(_mCurrCutScene == null)
        {
            _mCurrAb = _mCurrName = string.Empty;
            if(_onContextEnd != null)
            {
                _onContextEnd();
                _onContextEnd = null;
            }
            GameMessage<MSG_EndPlayCutScene>.Call(new MSG_EndPlayCutScene());
        }
    }

    private VisualEffect _mCurrEffects;

    private CutScene         _mCurrCutScene;
    private string           _mCurrAb;
    private string           _mCurrName;

    private CutSceneAniOver  _onContextEnd;
}
