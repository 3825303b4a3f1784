/*
 * Full-screen chapter title card. Opening it fades the newbie-guide panel, hides other UI, reads
 * the section id from UISectionData, fills the card from SectionDataMgr and plays a UI sound.
 * mClose acts as a state: 0 waits, 1 widens the clip region and counts m_WinTime down each fixed
 * step, and 2 marks the window as already closed. Destroying the card restores the hidden UI and
 * the guide's alpha.
 */
using UnityEngine;

public class UISection : UIBase
{
	public UILabel m_UITitel;
	public UISprite m_UName;
	public UIPanel m_UIPanel;


	public UILabel mLab1;
	public UILabel mLab2;

	public GameObject mTab1;
	public GameObject mTab2;

	public float m_WinTime = 8f;
	public float m_TextSpeed = 300f;

	byte mClose = 0;

	int m_nid = 0;

	public override void OpenWindow(UIFont font, UIInfo info)
    {
		if(UIManager.Instance.mNewbieGuide != null)
		{
			UIPanel up = UIManager.Instance.mNewbieGuide.transform.GetChild(0).GetComponent<UIPanel>();
			up.alpha = 0;
		}
		UIManager.Instance.HideAllUI(true);
		base.OpenWindow(font, info);

		m_nid = (info.mUIData as UISectionData).m_nid;
		Init ();

		UIManager.Instance.CloseAllUI(false);


		ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().PlayUIAudio(4085);
	}

	void Init()
	{
		SectionData data = SectionDataMgr.Get (m_nid);
		if (data == null) {
			Close();
			return;
		}

		// The section named eye uses the second layout, scaled from a 1280x800 reference to
		// full-screen size, and starts its countdown at once. For example, a 1920x1200 screen
		// gives a scale of 1.5 on both axes.
		if (data.name == "eye")
		{
			m_WinTime = 5.5f;
			mClose = 1;
			mTab1.SetActive (false);
			
			float x = ScreenInfo.Instance.GetUIFullScreenWidth() / 1280f;
			float y = ScreenInfo.Instance.GetUIFullScreenHeight() / 800f;
			mTab2.transform.localScale =  new Vector3(x, y, 1);
			mTab2.SetActive (true);
		}
		else
		{
			m_WinTime = 5.5f;
			// Other sections wait in state 0 until TweenAlphaEnd moves them to state 1.
			mClose = 0;
			mTab1.SetActive (true);
			mTab2.SetActive (false);
			

			m_UITitel.text = data.title;

			// Text holds two lines separated by '|'; with fewer parts, both labels keep their
			// previous text.
			string[] ss = data.text.Split('|');
			if (ss.Length >= 2) 
			{
				mLab1.text = ss[0];
				mLab2.text = ss[1];
			}

			m_UName.spriteName = data.name;
		}
	}

	public void TweenAlphaEnd(UITweener t)
	{
		mClose = 1;
	}

	void OnDestroy()
	{
		UIManager.Instance.HideAllUI(false);

		if(UIManager.Instance.mNewbieGuide != null)
		{
			UIPanel up = UIManager.Instance.mNewbieGuide.transform.GetChild(0).GetComponent<UIPanel>();
			up.alpha = 1;
		}
	}



	void FixedUpdate()
	{
		if (mClose == 0) {
			return;
		}
		Vector4 v = m_UIPanel.baseClipRegion;

		// Widens the clip region by m_TextSpeed units per second, revealing more of the card over
		// time.
		v.z += Time.deltaTime * m_TextSpeed;
		
			m_UIPanel.baseClipRegion = v;
		m_WinTime -= Time.deltaTime;
		// Moving to state 2 after Close stops Close from being called again on later steps.
		if (mClose == 1 && m_WinTime <= 0) {
			Close ();
			mClose = 2;
		}
	}
}

public class UISectionData : UIData
{
	public int m_nid;

	public UISectionData(int id)
	{
		m_nid = id;
	}
}
