/*
 * Runs an in-game photo mode window. It sizes a preview frame to three quarters of the UI screen,
 * lets the player hide players, NPCs, pets and an info panel, and steps a capture through the
 * ePhotoProcess states. photoBtn grabs the main camera into mSampleTexture. saveTophotoAlbumBtn
 * hooks PostRender, which captures the framed region after the top camera renders, writes it to
 * photo.png, and hands off to SaveToPhotoAlbum to move the file into the album folder. Every step
 * checks mCurPro, and CloseWindow undoes the hooks, textures and hide options.
 */
using System;
using System.IO;
using System.Collections;
using UnityEngine;

public class UIPhotoGraphic : UIBase
{
	#region Enum

	/// <summary>
	/// States of the capture flow: a photo click moves Normal to PreView, a save click moves it to
	/// MakePic, PostRender moves it to SaveToPhotoAlbum once the file is written, and the save
	/// coroutine returns it to Normal.
	/// </summary>
	public enum ePhotoProcess
	{
		None = 0,

		Normal,
		
		PreView,

		MakePic,

		SaveToPhotoAlbum,
	}

	#endregion

	#region Component

	public UIJoyStickTouch mCameraTouch;

	public GameObject mNormalObj;
	
	public GameObject mPreviewObj;
	
	public UISprite mBoxBg;

	public UISprite mBottomBoxBg;
	
	public UITexture mSampleTexture;

	public GameObject mInfoObj; 

	public UISprite mFactionSpr;

	public UILabel mInfoLabel;

	public GameObject mGuide;

	#endregion

	#region Option

	public bool mDisplayPlayer;

	public bool mDisplayNpc;

	public bool mDisplayPet;

	public bool mDisplayInfo;

	public UIButton[] mOptionBtns;

	public string[] mOptionBtnSprNames;

	public UIButton mRideBtn;

	public UISprite[] mOptionBgs;
	
	public UIGrid mOptionGrid;
	
	public TweenPosition mOptionTween;
	
	public GameObject mOptionArrow;
	#endregion

	#region logo区域
	public UITexture mLogo;
	#endregion

	/// <summary>
	/// Starts at None (0), so the first ChangeProcess(Normal) in OpenWindow passes the
	/// changed-state check and sets up the panels.
	/// </summary>
	private ePhotoProcess mCurPro;

	/// <summary>
	/// Set in OpenWindow and cleared in CloseWindow, so it is null whenever the window is closed.
	/// </summary>
	public static UIPhotoGraphic Instance { get; private set; }

	/// <summary>
	/// When its param is above zero, CloseWindow reports that param to TaskManager as a completed
	/// target.
	/// </summary>
	private UIDataPhotoGraphic uiData;
	public override void OpenWindow( UIFont font, UIInfo info )
	{
		Instance = this;
		base.OpenWindow( font, info );


        uiData = info.mUIData as UIDataPhotoGraphic;

        // 显示边框大小
        int previewWidth = (int)(ScreenInfo.Instance.GetUIFullScreenWidth() * 0.75f);
        // Example: a 1280 by 720 UI screen gives a 960 by 540 preview, a 1018 by 616 frame and a
        // 1028-wide bottom bar. The 0.75 factor matches the scale PostRender passes to
        // CaptureScreen.
        mBoxBg.width = previewWidth + 58;
        mBottomBoxBg.width = mBoxBg.width + 10;

        int previewHeight = (int)(ScreenInfo.Instance.GetUIFullScreenHeight() * 0.75f);
        mBoxBg.height = previewHeight + 76;
        mSampleTexture.SetDimensions(previewWidth, previewHeight);

		ChangeProcess( ePhotoProcess.Normal );

		Messenger.Broadcast( "Key_CloseDialog" );

		SetLogo();
	}

	private void SetLogo()
	{
		if (mLogo == null)
		{
			return;
		}

		// With the custom logo flag set, the logo is downloaded from the server URL. Otherwise the
		// bundled texture is loaded and its context is kept in mTexContent so CloseWindow can
		// release it.
		if (GameClient.mCustomLogoInfo == true)
		{
			// Cleared first so no logo is shown until the download finishes.
			mLogo.mainTexture = null;
			StartCoroutine(LoadLogoTexture());
		}
		else
		{
			mLogo.mainTexture = null;
			mTexContent = UIHelper.LoadTex("assets/modelandtexture/ui_new/uilogin/logo", "logo", mLogo);
		}
	}

	private IEnumerator LoadLogoTexture()
	{
		string path = HttpDownLoad.GetHttpUrl("logo.png");
		
		WWW logoTexture = new WWW(path);
		yield return logoTexture;

		// On a download error the logo keeps the null texture set by SetLogo.
		if (logoTexture.error == null)
		{
			mLogo.mainTexture = logoTexture.texture;
		}
	}

	private UITextureContext mTexContent = null;

	public override void CloseWindow()
	{
		base.CloseWindow();


        // 释放logo
		if (mTexContent != null) mTexContent.Release();

		// Frees the runtime capture texture made in the PreView step.
		if (mSampleTexture.mainTexture) Destroy(mSampleTexture.mainTexture);

		// 如果还在截屏流程当中，那么注销事件，防止出错
		if (mCurPro == ePhotoProcess.MakePic)
		{
            Camera.onPostRender -= PostRender;
		}

		if (this.uiData != null && uiData.param > 0)
		{
            TaskManager.Instance.SetCompleteTarget(this.uiData.param);
			this.uiData = null;
		}

		Instance = null;

		// Passing hide=false to every option shows players, NPCs and pets again and restores the
		// NPC culling layer before the window goes away.
		ResetOption();
	}

	public override void OnClickEvent( GameObject obj )
	{
		// Button names carry the action before the first underscore. Option buttons are named like
		// option_2, where the number after the underscore must parse as an ePhtotoOption value.
		String[] fieldValues = obj.name.Split( '_' );

		switch ( fieldValues[0] )
		{
		case "photoBtn":
			ChangeProcess( ePhotoProcess.PreView );
			break;
		case "viewBtn":
			ChangeProcess( ePhotoProcess.Normal );
			break;
		case "saveTophotoAlbumBtn":
			ChangeProcess( ePhotoProcess.MakePic );
			break;
		case "option":
			// Each call passes the current display flag as hide, so a click toggles it: with
			// mDisplayPlayer true, PlayerOption(true) hides players and sets the flag to false.
			ePhtotoOption option = (ePhtotoOption)int.Parse(fieldValues[1]);

			switch(option)
			{
			case ePhtotoOption.Player:
				PlayerOption(mDisplayPlayer);	
				break;

			case ePhtotoOption.Npc:
				NpcOption(mDisplayNpc);
				break;

			case ePhtotoOption.Pet:
				PetOption(mDisplayPet);
				break;

			case ePhtotoOption.Info:
				InfoOption(mDisplayInfo);
				break;
			}
			break;
		}
	}

	private void Start()
	{
		InitOption();
	}

	/// <summary>
	/// Slides the option panel between x 352 and x -150 over 0.3 seconds, choosing the direction
	/// from its current x. Above -10 it moves to -150, disables the panel collider and sets the
	/// arrow to normal scale; otherwise it moves back, enables the collider and mirrors the arrow.
	/// ResetToBeginning makes the tween restart from the new from point.
	/// </summary>
	public void DisplayOption()
	{
		if(mOptionTween.transform.localPosition.x > -10f)
		{
			mOptionTween.from = new Vector3(352f,0f,-10f);
			mOptionTween.to = new Vector3(-150f,0f,-10f);
			mOptionTween.duration = 0.3f;
			mOptionTween.GetComponent<BoxCollider>().enabled = false;
			mOptionArrow.transform.localScale = Vector3.one;
		}
		else
		{
			mOptionTween.from = new Vector3(-150f,0f,-10f);
			mOptionTween.to = new Vector3(352f,0f,-10f);
			mOptionTween.duration = 0.3f;
			mOptionTween.GetComponent<BoxCollider>().enabled = true;
			mOptionArrow.transform.localScale = new Vector3(-1f,1f,1f);
		}
		mOptionTween.ResetToBeginning();
		mOptionTween.enabled = true;
	}

	private void InitOption()
	{
		// Only flags that are off get applied. With mDisplayNpc false, NpcOption(true) keeps it
		// false but applies the culling, mask, broadcast and button sprite; flags that are already
		// on are left untouched.
		if(!mDisplayPlayer)
		{
			PlayerOption(true);
		}
		if(!mDisplayNpc)
		{
			NpcOption(true);
		}
		if(!mDisplayPet)
		{
			PetOption(true);
		}
		if(!mDisplayInfo)
		{
			InfoOption(true);
		}
	}

	private void ResetOption()
	{
		PlayerOption(false);
		NpcOption(false);
		PetOption(false);
		InfoOption(false);
	}

	/// <summary>
	/// Indexes the button and sprite-name arrays by the enum value and skips options beyond the
	/// button array. With a base name of opt, a hidden option gets sprite opt01 and a shown one
	/// opt02.
	/// </summary>
	private void SetBtnState(ePhtotoOption option, bool hide)
	{
		int i = (int)option;
		if(i < mOptionBtns.Length)
		{
			UIButton btn = mOptionBtns[i];
			btn.normalSprite = string.Format("{0}0{1}",mOptionBtnSprNames[i],hide ? 1 : 2);
		}
	}

	/// <summary>
	/// Each option method runs in the same order: local flag, shared mask in UIDataPhotoGraphic,
	/// broadcast to listeners, then the button sprite.
	/// </summary>
	private void PlayerOption(bool hide)
	{
		mDisplayPlayer = !hide;
		UIDataPhotoGraphic.SetMask(ePhtotoOption.Player, hide);
		Messenger<ePhtotoOption,bool>.Broadcast( "Key_PhotoOption",ePhtotoOption.Player,hide);
		SetBtnState(ePhtotoOption.Player, hide);
	}

	private void NpcOption(bool hide)
	{
		mDisplayNpc = !hide;

		// 场景摄像机过滤npc层
		if (Camera.main)
		{
			// Clearing the LayerMasks.Animal bit stops the main camera drawing that layer, and
			// setting it draws the layer again; nothing happens when there is no main camera.
			if (hide)
			{
				Camera.main.cullingMask &= ~LayerMasks.Animal;
			}
			else
			{
				Camera.main.cullingMask |= LayerMasks.Animal;
			}
		}

		UIDataPhotoGraphic.SetMask(ePhtotoOption.Npc, hide);
		Messenger<ePhtotoOption,bool>.Broadcast( "Key_PhotoOption",ePhtotoOption.Npc,hide);
		SetBtnState(ePhtotoOption.Npc, hide);
	}

	private void PetOption(bool hide)
	{
		mDisplayPet = !hide;
		UIDataPhotoGraphic.SetMask(ePhtotoOption.Pet, hide);
		Messenger<ePhtotoOption,bool>.Broadcast( "Key_PhotoOption",ePhtotoOption.Pet,hide);
		SetBtnState(ePhtotoOption.Pet, hide);
	}

	/// <summary>
	/// Unlike the other options it broadcasts nothing; mDisplayInfo is read in the PreView step to
	/// show or hide mInfoObj.
	/// </summary>
	private void InfoOption(bool hide)
	{
		mDisplayInfo = !hide;
		UIDataPhotoGraphic.SetMask(ePhtotoOption.Info, hide);
		SetBtnState(ePhtotoOption.Info, hide);
	}
	
	public void PlayerJump()
	{
		Player.me.DoJump();
	}

	/// <summary>
	/// Flips riding: the NPC is asked to ride when it is not riding and to dismount when it is.
	/// </summary>
	public void RideClick()
	{
		Player.me.GetNpc().ClientDoRide(!Player.me.GetNpc().IsRideHorse());
	}
	
	/// <summary>
	/// Polled every physics step from FixedUpdate. The ride button shows only when the player has
	/// an NPC with forbitRide 0 and an item equipped in the weapon wardrobe. Its sprite is
	/// icon_s_qima2 while riding and icon_s_qima otherwise, and the activeSelf checks skip
	/// SetActive when nothing changes.
	/// </summary>
	private void OnShowRideBtn()
	{
		WardrobeBase wardrobe = Player.me.mWardrobe.GetWardrobe((int)KE_WardrobeType.emWARDROBE_WEAPON);
		if(Player.me.GetNpc() != null && Player.me.GetNpc().forbitRide == 0 && wardrobe.mCurEquipItem != null)
		{
			if(!mRideBtn.gameObject.activeSelf)
				mRideBtn.gameObject.SetActive(true);

			Npc npc = Player.me.GetNpc();
			if (npc != null && npc.IsRideHorse())
			{
				var rideButton = mRideBtn.GetComponent<UIButton>();
				if (rideButton != null)
				{
					rideButton.normalSprite = "icon_s_qima2";
				}
			}
			else
			{
				var rideButton = mRideBtn.GetComponent<UIButton>();
				if (rideButton != null)
				{
					rideButton.normalSprite = "icon_s_qima";
				}
			}
		}
		else
		{
			if(mRideBtn.gameObject.activeSelf)
				mRideBtn.gameObject.SetActive(false);
		}
	}
	
	private void FixedUpdate()
	{
		OnShowRideBtn();
	}

	private void ChangeProcess(ePhotoProcess pro)
	{
		// Requests for the current state are ignored, so repeated clicks on the same button do
		// nothing.
		if (mCurPro != pro)
		{
			mCurPro = pro;

			switch (pro)
			{
			case ePhotoProcess.Normal:
				mNormalObj.SetActive(true);
				mPreviewObj.SetActive(false);
				break;

			case ePhotoProcess.PreView:
                // Any earlier capture is destroyed before a new full-screen grab of the main
                // camera replaces it.
                if (mSampleTexture.mainTexture) Destroy(mSampleTexture.mainTexture);
                mSampleTexture.mainTexture = GameObjectUtil.CaptureCamera(Camera.main, new Rect(0f, 0f, Screen.width, Screen.height));
				mPreviewObj.SetActive(true);
				mNormalObj.SetActive(false);

				mInfoObj.SetActive(mDisplayInfo);
				// The label puts color markup around the name and then lists level and server
				// name. mFactionSpr picks the sprite named name_ plus the faction id.
				if(mDisplayInfo)
				{
					Npc npc = Player.me.GetNpc();
					if(npc != null)
					{
						mInfoLabel.text = string.Format ("[00ffff]{0}[-]\n等級：{1}\n伺服器：{2}[-]", npc.name, npc.level, ServerLstMgr.Instance.mCurServerInfo.sName);
						mFactionSpr.spriteName = string.Format("name_{0}",npc.factionId);
					}
				}
				break;

			case ePhotoProcess.MakePic:
				// 截屏流程，画面，先把没有贴图的截到身，然后再让UI添加进去
				if (!mSampleTexture.mainTexture)
				{
					return;
				}

				// The capture does not happen here; PostRender does it once the top UI camera has
				// rendered.
				Camera.onPostRender += PostRender;
				break;

			case ePhotoProcess.SaveToPhotoAlbum:
				if (!GameData.Instance.ntModule.canSavePhoto ())
				{
					return;
				}

				StartCoroutine(SaveToPhotoAlbum());
				break;
			}
		}
	}

	private void PostRender(Camera camera)
	{
		// Camera.onPostRender fires for every camera, so only the top UI camera's callback in the
		// MakePic state captures; callbacks after the state moves on return at once.
		if (mCurPro != ePhotoProcess.MakePic || camera != UIManager.Instance.topcamera)
		{
			return;
		}

		// 截屏，一定要在所有相机渲染结束后再调取，否则就会卡，也可能会导致画面错误
		Vector3 uiScreen = GameInit.instance.mUICamera.WorldToScreenPoint(mSampleTexture.transform.position);
		Vector3 uiParentScreen = GameInit.instance.mUICamera.WorldToScreenPoint(mSampleTexture.transform.parent.position);
		// The preview's screen-pixel offset from its parent tells CaptureScreen where the framed
		// region sits. For example, a texture at screen x 660 under a parent at 640 gives an x
		// offset of 20.
		Texture2D sample = GameObjectUtil.CaptureScreen(0.75f,(int)(uiScreen.x - uiParentScreen.x),(int)(uiScreen.y - uiParentScreen.y));

		byte[] bytes = sample.EncodeToPNG();
		string path = string.Format("{0}{1}", Utils.GetDocumentPath(), "photo.png");
		// FileMode.Create overwrites any photo.png left by an earlier capture.
		FileStream fileStream = new FileStream(path, FileMode.Create);
		fileStream.Write(bytes, 0, bytes.Length);
		fileStream.Close();
		// The captured Texture2D is only needed for encoding, so it is destroyed once written.
		Destroy(sample);

		ChangeProcess(ePhotoProcess.SaveToPhotoAlbum);
	}

	/// <summary>
	/// Deletes any file at newPath first because FileInfo.MoveTo throws when the destination
	/// exists; the returned FileInfo then refers to the new path.
	/// </summary>
	private FileInfo FileMove(string orgPath, string newPath) 
	{
        FileInfo fileInfo = new FileInfo(orgPath);
		if(File.Exists(newPath)) 
		{
            File.Delete(newPath);
        }
        fileInfo.MoveTo(newPath);

        return fileInfo;
    }

	private void Update()
	{
	}

	/// <summary>
	/// While this window exists, it drives ActorTitleShowMgr's LateUpdate each frame if that
	/// manager is present.
	/// </summary>
	private void LateUpdate()
	{
        if (ActorTitleShowMgr.Instance)
        {
            ActorTitleShowMgr.Instance.LateUpdate();
        }
	}

	/// <summary>
	/// Moves photo.png from the document folder to the DCIM JJZS folder, creating the folder if
	/// needed. The new file is named jjzs plus year, day, hour, minute and second, and its path is
	/// handed to ntModule.SavePhoto.
	/// </summary>
	private IEnumerator SaveToPhotoAlbum()
	{
		DateTime dateTime = System.DateTime.Now;
		string photoPath = string.Format("{0}{1}", Utils.GetDocumentPath(), "photo.png");
		string newFileName = string.Format("jjzs{0}{1}{2}{3}{4}", dateTime.Year, dateTime.Day, dateTime.Hour, dateTime.Minute, dateTime.Second);
		string destination = string.Format("/mnt/sdcard/DCIM/JJZS");
		if(!Directory.Exists(destination))
		{
			Directory.CreateDirectory(destination);
		}
		destination = string.Format("{0}/{1}.png", destination, newFileName);
		// The move runs before the yield; yielding the FileInfo only resumes the coroutine on the
		// next frame.
		yield return FileMove(photoPath, destination);
		GameData.Instance.ntModule.SavePhoto(destination);
        // Removes photo.png if it is still in the document folder after the move.
        if (File.Exists(photoPath))
        {
            File.Delete(photoPath);
        }
        if (mSampleTexture.mainTexture) Destroy(mSampleTexture.mainTexture);
		// Unhooking PostRender and returning to Normal ends the flow, so the next photo starts
		// with no callback attached.
		Camera.onPostRender -= PostRender;
		ChangeProcess(ePhotoProcess.Normal);
	}
}
