/*
 * Window that switches between two camera modes. Each click stores the choice in PlayerPrefs,
 * moves the selection marker, locks or frees the map camera and resets the camera, and the next
 * button closes the window.
 */
using UnityEngine;

public class UISelectView : UIBase
{	
	bool is3D = true;
	public Transform sel;

	public override void OpenWindow(UIFont font, UIInfo info)
	{
		base.OpenWindow(font, info);

        PlayerPrefs.SetInt("UISelectView", 1);
		
		SetView();
	}

	void SetView()
	{
		if (is3D) 
		{
			sel.localPosition = new Vector3(230, 74, 0);
			PlayerView.GetLocal()._mCurSceneLense = PlayerView.eSceneLense.Middle;
		} 
		else 
		{
			sel.localPosition = new Vector3(-230, 74, 0);
			PlayerView.GetLocal()._mCurSceneLense = PlayerView.eSceneLense.Middle;
		}
		
		PlayerView.GetLocal().LockMapCamera (!is3D);
		int i = is3D ? 1 : 0;
		PlayerPrefs.SetInt("LockMapCamera", i);
		IndividualSetData.Instance.m_freeAngleState = i;
		PlayerPrefs.SetInt("CurSceneLense", (int)(PlayerView.GetLocal()._mCurSceneLense));

		PlayerView.GetLocal().ResetCamera();
	}


	public override void CloseWindow()
	{
        base.CloseWindow();
		
	}
	
	public override void OnClickEvent(GameObject obj)
	{
		// Button names are split at '_'. The first part picks the action, and for "view" a second
		// part of "1" selects 3D.
		string[] s = obj.name.Split('_');
		switch(s[0])
		{
		case "view":
			is3D = s[1]=="1";
			SetView();
			break;
		case "next":
			UIManager.Instance.CloseUI (name, true);
			break;
		}

	}
}
