/*
 * A battle-power title icon with a pop-up condition panel. A click broadcasts the title's index
 * through GameMessage<int>, and every enabled title receives it. The matching title toggles its
 * panel and the others hide theirs, so at most one panel stays open. Handlers are attached in
 * OnEnable and detached in OnDisable.
 */
using UnityEngine;

public class HelpTitle : MonoBehaviour
{
	public GameObject ShowConditionGO;
	public UILabel NeedBattlePower;
	public UILabel MyBattlePower;
	public GameObject BackgroundClick;
	public GameObject BackgroundClick2;
	/// <summary>
	/// Must equal the rIndex that this title's click passes to OnTitleClick.
	/// </summary>
	public int Index;
	
	private void OnEnable()
	{
		GameMessage<int>.msgHandlers += OnClickCallBack;
		UIEventListener.Get(BackgroundClick).onClick += OnBackgroundClick;
		UIEventListener.Get(BackgroundClick2).onClick += OnBackgroundClick;
	}
	
	private void OnDisable()
	{
		GameMessage<int>.msgHandlers -= OnClickCallBack;
		UIEventListener.Get(BackgroundClick).onClick -= OnBackgroundClick;
		UIEventListener.Get(BackgroundClick2).onClick -= OnBackgroundClick;
	}

	public void OnBackgroundClick(GameObject GO)
	{
		ShowConditionGO.SetActive(false);
	}
	
	public void Init(int rNeedBattlePower)
	{
		// The needed power is wrapped in one NGUI colour tag while it exceeds the player's power
		// and in another once it has been reached.
		if (rNeedBattlePower > Player.me.curBattlePoint)
		{
			NeedBattlePower.text = "[ac0909]" + rNeedBattlePower + "[-]";
		}
		else
		{
			NeedBattlePower.text = "[f7d475]" + rNeedBattlePower + "[-]";			
		}
		
		MyBattlePower.text = Player.me.curBattlePoint.ToString();
	}
	
	public void OnTitleClick(int rIndex)
	{
		GameMessage<int>.Call(rIndex);	
	}
	
	public void OnClickCallBack(int rIndex)
	{
		if (rIndex == Index)
		{
			ShowConditionGO.SetActive(!ShowConditionGO.activeSelf);
		}
		else
		{
			ShowConditionGO.SetActive(false);	
		}
	}
}
