/*
 * When the text changes, shows it in a general item and sizes the icon and extra parts to the
 * label's printed width.
 */
using UnityEngine;
using UIProfiles;

public class LocationItem : MonoBehaviour 
{
	public UIMainGeneralItem generalItem;


    private string _mText = "";
	public string text
	{
		get { return _mText; }
		set 
		{
			if(!_mText.Equals(value))
			{
				_mText = value;
				generalItem.mDes.text = _mText;
				Dirty();
			}
		}
	}

	private void Dirty()
	{
		// Example: printed width 100 gives icon width 136, the extra sprite 100 right of the
		// label, and the extra object's parent at x 68.
		generalItem.mIcon.width = (int)generalItem.mDes.printedSize.x + 36;

		Vector3 localPos = generalItem.mExtSpr.transform.localPosition;
		localPos.x = generalItem.mDes.transform.localPosition.x + generalItem.mDes.printedSize.x;
		generalItem.mExtSpr.transform.localPosition = localPos;
		
		localPos = generalItem.mExtObj.transform.parent.localPosition;
		localPos.x = generalItem.mIcon.width*0.5f;
		generalItem.mExtObj.transform.parent.localPosition = localPos;
	}

}
