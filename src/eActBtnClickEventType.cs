
/*
 * Click event kinds for activity buttons, with num after the last kind.
 */
#region 活动界面BTN点击事件类型

public enum eActBtnClickEventType
{
	none,
	npcPos,
	openUI,
	useItem,
	enterMap,

	num
}

#endregion
