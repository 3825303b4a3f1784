/*
 * Hosts the accomplishment pages behind a shared base window. It needs a UIAccomplishmentData to
 * open, hands mBaseWindow the tab to start on, and activates the page for whichever tab the window
 * reports. Every tab is allowed, since IsOpen returns true.
 */
using UnityEngine;
using Networking;

public class UIAccomplishment : UIBase
{
	public GameObject			mPlayerInfoObj;
    public GameObject           mABTitleObj;
    public UIHUDTitle           mHUDTitlePanel;
	public UIAchieve			mAchievePanel;
    public UIBaseWindow mBaseWindow;

    UIAccomplishmentData _mUIData;
    
	public override void OpenWindow(UIFont font, UIInfo info)
    {
        SetName(gameObject.name);
		
        _mUIData = info.mUIData as UIAccomplishmentData;
        // Without the expected data, the window closes itself before base.OpenWindow runs.
        if (_mUIData == null)
        {
            UIManager.Instance.CloseUI(gameObject.name);
            return;
        }

        base.OpenWindow(font, info);

        mBaseWindow.RefreshEvent = InitPage;
        mBaseWindow.CheckEvent = IsOpen;
        mBaseWindow.Init(_mUIData.mOpenType, false);
        mBaseWindow.ShowModel(this);
	}


    public override void CloseWindow()
    {
        base.CloseWindow();

        mBaseWindow.ResetModle();
    }

	private void InitPage( eFunctionType t )
	{ 
		// Other function types change nothing here.
		switch(t)
		{
		case eFunctionType.accomplishmentAbTitle:
            mABTitleObj.SetActive(true);
			SetMeshCameraActive(true);
			break;
		case eFunctionType.accomplishmentPlayerTitle:
			mPlayerInfoObj.SetActive(true); 
			SetMeshCameraActive(true);
			break;
		case eFunctionType.accomplishmentHeadTitle:
			mHUDTitlePanel.gameObject.SetActive(true);
			SetMeshCameraActive(true);
			break;
		}
	}

	private bool IsOpen( eFunctionType t )
	{
		return true;
	}
}
