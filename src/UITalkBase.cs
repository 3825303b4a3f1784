/*
 * Base for dialog windows that show the talking NPC or the local player as a portrait rendered by
 * a separate dialog camera. SetMeshCamera parents the camera rig to the actor and places it using
 * per-job, mount or NPC-type settings. It then moves the actor's meshes to the dialog layer and
 * triggers the talk animation. ClearMeshInfo later returns the previous actor to its normal layer.
 * RegEvent and UnRegEvent track window open and close messages, so the rig is hidden while any
 * window with a mutex list is open.
 */
using UnityEngine;
using System.Collections.Generic;
using ManyMgrs;

public class UITalkBaseData : UIData
{
    public int npcTempId = 0;
}

public class UITalkBase : UIBase {
    public const string IconAbName = "npcicon";
    public const string TalkABName = "audio/talk";
    public Transform portrait;
    public Camera mDialogCamera;
    public UITexture mNpcIcon;
    public UILabel mNpcNameLabel;

    public static readonly float DialogNpcDis = 4.0f;

    protected string mOldNpcPortrait = string.Empty;
    bool mbFirstRef = false;

    /// <summary>
    /// Template id of the actor last shown. A negative value stands for the local player, so on the
    /// first clear -1 makes the player count as the previous actor.
    /// </summary>
    protected int mOldNpcTemplateId = -1;
    protected int npcTempId = 0;
    protected Npc mCurSayNpc = null;
    private UITalkBaseCameraGuard mCameraGuard = null;

    /// <summary>
    /// Static, so starting talk audio in any window stops audio started from any other.
    /// </summary>
    static SfxInstance lastTalkAudio = null;

    protected virtual void OnDisable()
    {
        StopCoroutine("WaitForScends");
        // Turns the main UI dialog button back on, which LoadSignObj turned off. This happens only
        // while the player still has a target and the main UI exists.
        if (Player.me.target != null && UIManager.Instance.mUIMain)
        {
            UIManager.Instance.mUIMain.SetDialogBtnState(true);
        }
    }

    protected void RegEvent()
    {
        Messenger<string>.AddListener("UIOpen", OnUIOpen);
        Messenger<string>.AddListener("UIClose", OnUIClose);
        Messenger.AddListener("Key_CloseDialog", CloseUI);

        // Registration ends by matching the rig's visibility to the windows that are already open.
        RefreshCamera();
    }

    protected void UnRegEvent()
    {
        Messenger<string>.RemoveListener("UIOpen", OnUIOpen);
        Messenger<string>.RemoveListener("UIClose", OnUIClose);
        Messenger.RemoveListener("Key_CloseDialog", CloseUI);

        // The rig is the camera's parent object, so hiding it hides the portrait.
        if (mDialogCamera)
        {
            mDialogCamera.transform.parent.gameObject.SetActive(false);
        }
    }

    protected virtual void CloseUI()
    {
    }

    protected virtual void OnDestroy()
    {
        if (mDialogCamera)
        {
            // The guard's cached parent is cleared before the rig, which carries the guard, is
            // destroyed.
            if (mCameraGuard)
            {
                mCameraGuard.SetCacheParent(null);
            }
            Destroy(mDialogCamera.transform.parent.gameObject);
        }
    }

    void OnUIOpen(string str)
    {
        // Opening any window with a mutex list hides the rig.
        if (UIManager.Instance.GetMutexList(str) != null) {
            mDialogCamera.transform.parent.gameObject.SetActive (false);
        }
    }

    void OnUIClose(string str)
    {
        if (UIManager.Instance.GetMutexList(str) != null) {
            // Closing such a window re-checks all open windows instead of showing the rig
            // directly, because another mutex window may still be open.
            RefreshCamera ();
        }	
    }

    private void CacheCameraGuard()
    {
        // The guard is added to the rig once and records this window's transform as its cached
        // parent.
        if (!mCameraGuard)
        {
            mCameraGuard = mDialogCamera.transform.parent.gameObject.AddComponent<UITalkBaseCameraGuard>();
            mCameraGuard.SetCacheParent(transform);
        }
    }

    private void RefreshCamera()
    {
        List<string> ls = UIManager.Instance.getOpenedUiNameList();
        bool is_close = false;
        // The rig stays hidden if any open window has a mutex list. With none open, is_close stays
        // false and the rig is shown.
        for (int i = 0; i < ls.Count; ++i)
        {
            if (UIManager.Instance.GetMutexList(ls[i]) != null)
            {
                is_close = true;
                break;
            }
        }

        mDialogCamera.transform.parent.gameObject.SetActive (!is_close);
    }

    public void ClearMeshInfo(bool needCompare = false, int npcTemplateId = 0)
    {
        // A negative stored id selects the local player; otherwise the previous NPC is looked up
        // by template id.
        Npc oldNpc = (mOldNpcTemplateId < 0) ? Player.me.GetNpc() : NpcSet.instance.GetNpcByTemplateId(mOldNpcTemplateId);
        if (oldNpc != null)
        {
            Actor oldActor = oldNpc.GetActor();

            if (oldActor != null)
            {
                // With needCompare, layers are restored only when the new template differs, so
                // re-showing the same actor keeps it on the dialog layer.
                if (needCompare)
                {
                    if (npcTemplateId != mOldNpcTemplateId)
                    {
                        // The main player uses SetMeshLayerEx and other NPCs use SetMeshLayer,
                        // mirroring the calls in WaitForScends.
                        if (GameClient.Instance.IsMainPlayer(oldNpc))
                        {
                            oldActor.SetMeshLayerEx(Layers.Player);
                        }
                        else
                        {
                            oldActor.SetMeshLayer(Layers.Npc);
                        }
                    }
                }
                else
                {
                    if (GameClient.Instance.IsMainPlayer(oldNpc))
                    {
                        oldActor.SetMeshLayerEx(Layers.Player);
                    }
                    else
                    {
                        oldActor.SetMeshLayer(Layers.Npc);
                    }
                }
            }
        }
        // The dialog camera is switched off in every case, even when no previous actor was found.
        SetMeshCameraActive(false);
    }

    //显示头像或模型
    public void SetMeshCamera(bool show, int npcTemplateId = 0)
    {
        CacheCameraGuard();

        // Clears when hiding, or when showing a different template. Showing template 12 right
        // after 12 skips the clear.
        if ((show && npcTemplateId != mOldNpcTemplateId) || (show == false))
        {
            ClearMeshInfo(true, npcTemplateId);
        }

        Npc npc = ((npcTemplateId < 0) ? Player.me.GetNpc() : NpcSet.instance.GetNpcByTemplateId(npcTemplateId));

		if(npc!=null){

			if( mNpcNameLabel != null ){
				mNpcNameLabel.text = npc.name;
			}


			mCurSayNpc = npc;
			Actor actor = npc.GetActor();

			if (actor != null )
			{
				if (show)
				{
					// Recorded only when shown, so that ClearMeshInfo knows which actor to
					// restore.
					mOldNpcTemplateId = npcTemplateId;

					Transform actorTrans = actor.transform;
					
                    if (npcTemplateId < 0)
                    {
                        //玩家
                        Vector3 v = new Vector3(0f, 2.2f, 5.8f);
                        float rot = 180f;

                        AvatarMesh avatarMesh = actor.GetAvatarMesh();
                        Animator animator = null;
                        // When riding and not disguised or collecting, the rig goes under the
                        // animator's parent and a mount-specific offset from PlayerSetting is
                        // used. Otherwise the rig goes under the actor with a per-job offset and
                        // yaw, and unlisted jobs keep (0, 2.2, 5.8) at 180 degrees.
                        if (avatarMesh != null &&npc.IsRideHorse() && !npc.IsInDisguise() && !npc.IsInCollect())
                        {
                            animator = avatarMesh.GetAnimator();
                            mDialogCamera.transform.parent.parent = animator.transform.parent;

                            if(actor.GetMountAvatarMesh()!=null)
                            {
                                v = PlayerSetting.GetRideTalkCameraOffset(actor.GetMountAvatarMesh().GetSkeletonResName(),npc.job);
                            }
                           
                        }
                        else
                        {
                            mDialogCamera.transform.parent.parent = actorTrans;
						    switch(npc.job)
						    {
						    case Job.J_QiJue:
							    v = new Vector3 (2.2f, 2.2f, 6.4f);
							    rot = 200;
							    break;
						    case Job.J_TianYa:
							    v = new Vector3 (-0.06f, 1.71f, 4.44f);
							    rot = 180;
							    break;
						    case Job.J_Annie:
						    case Job.J_GreyFoss:
							    v = new Vector3(0f, 2.2f, 5.8f);
							    rot = 180f;
							    break;
						    case Job.J_Darius:
							    v = new Vector3 (2.5f, 2.42f, 7.12f);
							    rot = 200;
							    break;
						    }
                        }

                        
                        

                        // The offset and yaw are set in the temporary parent's local space. Since
                        // Unity keeps the world pose when reparenting, moving the rig to the
                        // actor's parent afterwards leaves it in place.
                        mDialogCamera.transform.parent.localPosition = v;
                        mDialogCamera.transform.parent.localRotation = Quaternion.AngleAxis(rot, Vector3.up);
                        mDialogCamera.fieldOfView = 20f;
                        if (animator == null)
                        {
                            mDialogCamera.transform.parent.parent = actorTrans.parent;
                        }
                    }
                    else
                    {
                        // The NPC camera pose comes from type info looked up by resource name.
                        // Without it, a fixed pose with a 20 degree field of view is used, then
                        // the rig is reparented as in the player case.
                        NpcTypeInfo npcTypeInfo = NpcSetting.GetNpcTypeInfo(npc.resName);
                        mDialogCamera.transform.parent.parent = actorTrans;
                        if (npcTypeInfo != null)
                        {
                            mDialogCamera.transform.parent.localPosition = npcTypeInfo.camPos;
                            mDialogCamera.transform.parent.localRotation = Quaternion.Euler(npcTypeInfo.camRot);
                            mDialogCamera.fieldOfView = npcTypeInfo.camField;
                        }
                        else
                        {
                            mDialogCamera.transform.parent.localPosition = new Vector3(0.0f, 2, 7.3f);
                            mDialogCamera.transform.parent.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
                            mDialogCamera.fieldOfView = 20f;
                        }

                        mDialogCamera.transform.parent.parent = actorTrans.parent;
                    }
					
					WaitForScends(mDialogCamera, actor,npcTemplateId<0);
				}
			}
			
		}
		else if (mNpcNameLabel != null)
		{
		    // No NPC was found, so the name label is blanked.
		    mNpcNameLabel.text = "";
		}
    }
	
	void SetMeshCameraActive(bool active)
	{		
		mDialogCamera.gameObject.SetActive( active );	
		mDialogCamera.enabled = active;
	}
	
	void WaitForScends(Camera cam, Actor actor, bool isPlayer)
	{
		// The portrait's parent widget is forced through one Update, on the first call only,
		// tracked by mbFirstRef.
		if( !mbFirstRef ){
			UIWidget widget =portrait.parent.GetComponent<UIWidget>();
			if( widget != null ){
				widget.Update();
			}
            mbFirstRef = true;
		}
		
		UIBaseWindow.setCamera(cam, portrait, portrait.parent);
		SetMeshCameraActive(true);
        
        if (isPlayer)
        {
            // Moving the meshes to the dialog layer makes them visible to the dialog camera.
            // ClearMeshInfo moves them back.
            actor.SetMeshLayerEx(Layers.UIDialogMesh);
        }
        else
        {
            actor.SetMeshLayer(Layers.UIDialogMesh);
        }
		
		actor.SetAnimTrigger("Talk");
	}
	

	
	protected virtual void ShowNpc()
	{
		// A positive npcTempId shows that NPC. Otherwise the NPC last clicked by the player is
		// used, or failing that the previous speaker.
		if (npcTempId > 0)
		{
			ShowNpcIcon(true, npcTempId);
		}
        else
        {
            //远程对话时，显示最近点击的npc头像
            Npc curNpc = Player.me.lastDialogNpc;
            if (curNpc != null)
            {
                mCurSayNpc = curNpc;
            }
			if(mCurSayNpc!=null)
			{
				ShowNpcIcon(true, mCurSayNpc.tempID);
			}
			
        }
		
		if( mNpcNameLabel != null )
		{
			if( mCurSayNpc != null && mCurSayNpc.templateData != null ){
				mNpcNameLabel.text = mCurSayNpc.templateData.szName;
			}else{
				mNpcNameLabel.text = "";
			}
		}
	}

    protected void ShowNpcIcon(bool show, int npcTempId = 0)
    {
        SetMeshCamera(show, npcTempId);
    }

    void OnNpcIconLoadComplete(Object obj, string abName, string resName, object arg)
    {
        Texture tex = obj as Texture;

        // A load that is not a Texture is released back to the resource manager, and the icon's
        // texture is then set to null.
        if (tex == null)
        {
            ResourceManager<Object, SimpleGeneralResMgr>.GetInstance().Release(abName, resName, obj, true);
        }
        mNpcIcon.mainTexture = tex;

        // UIDialog windows keep the texture's pixel size, while other windows use a fixed 300 by
        // 300.
        if ((this as UIDialog))
        {
            mNpcIcon.MakePixelPerfect();
        }
        else
        {
            mNpcIcon.width = mNpcIcon.height = 300;
        }
    }
	
	protected void LoadSignObj(int npcTempId)
	{
		Npc npc = NpcSet.instance.GetNpcByTemplateId(npcTempId);
		if (npc != null)
		{	
			// Makes the NPC the player's target and disables the main UI dialog button, which
			// OnDisable turns back on.
			Player.me.target = npc;
			
			if (UIManager.Instance.mUIMain )
			{
				UIManager.Instance.mUIMain.SetDialogBtnState(false);
			}
		}
	}

    public static void SetCurTalkAudio(SfxInstance new_audio)
    {
        // The previous audio is stopped before being replaced. StopCurTalkAudio passes null, so it
        // only stops and clears.
        if (lastTalkAudio != null)
        {
            lastTalkAudio.Stop();
        }
        lastTalkAudio = new_audio;
    }

    public static void StopCurTalkAudio()
    {
        SetCurTalkAudio(null);
    }
}
