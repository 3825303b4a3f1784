/*
 * Fills one update-notice title row from an UpdateNoticeData and, when the row's toggle turns on,
 * pushes that notice's content into the shared UpdateNotice view and resets the scroll view. Init
 * must run before any toggle click, because OnToggleClick reads the stored data.
 */
using UnityEngine;

public class TitleTemplate : MonoBehaviour
{
	public UILabel Title;
	public UISprite Type;
	public UISprite Status;
	public UIToggle TitleToggle;
	public UIUpdateNotice UpdateNotice;
	public UIScrollView ScrollView;

	private UpdateNoticeData mNoticeData;

	public void OnToggleClick(UIToggle rToggle)
	{
		// Only the toggle that turns on reacts, so switching rows loads content once.
		if (rToggle.value)
		{
			UpdateNotice.SetContent(mNoticeData.Content);
			ScrollView.ResetPosition();
		}
	} 

	public void Init(UpdateNoticeData rNoticeData, bool isDefault)
	{
		mNoticeData = rNoticeData;
		SetInfos();
		SetDefaultToggle(isDefault);
	}

	void SetDefaultToggle(bool isDefault)
	{
		if (isDefault)
		{
			// A false flag leaves the prefab's startsActive value untouched.
			TitleToggle.startsActive = isDefault; 
		}
	}

	void SetInfos()
	{
		SetTitle();
		SetStatus();
		SetType();
	}

	void SetTitle()
	{
		Title.text = mNoticeData.Title;
	}

	void SetType()
	{
		switch (mNoticeData.Type)
		{
			case 1:
				Type.spriteName = "dl_60";
				break;
			case 2:
				Type.spriteName = "dl_61";
				break;
			default:
				// Type values other than 1 and 2 hide the type sprite.
				Type.gameObject.SetActive(false);
				break;
		}
	}

	void SetStatus()
	{
		// Status values other than 0, 1 and 2 leave the sprite as it is.
		switch (mNoticeData.Status)
		{
			case 0:
			{
				Status.gameObject.SetActive(false);
			}
			break;
			case 1:
			{
				Status.spriteName = "dl_65"; 
			}
			break;
			case 2:
			{
				Status.spriteName = "dl_64"; 
			}
			break;
		}
	}
}
