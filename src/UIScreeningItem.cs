/*
 * Displays one boss stage entry with its name, level and icon. When IsActive is true, the icon is
 * drawn black and the selection marker is hidden; otherwise the icon is white and the marker is
 * shown.
 */
using UnityEngine;

public class UIScreeningItem : MonoBehaviour
{
	public UILabel	Name;
	public GameObject SelectSp;
	public GameObject bgSp;
	public GameObject ActiveSp;
	public UILabel Level;
	public UISprite Icon;

	public void upDataItem(ScreeningData data, bool IsActive)
	{
		Name.text = data.BossName;
		SelectSp.SetActive(!IsActive);
		Level.text = data.BossLv.ToString();

		DynamicAtlasMgr.Instance.SetUISprite(Icon, data.BossIcon);
		if(IsActive)
		{
			Icon.color = Color.black;
		}
		else
		{
			Icon.color = Color.white;
		}
	}

	public void SetSelectSp(bool IsActive)
	{
		SelectSp.SetActive(IsActive);
	}
}
