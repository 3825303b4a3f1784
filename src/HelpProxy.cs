/*
 * Static helpers: the panel drag is skipped when either the panel or the transform is missing, the
 * short overload uses strength 13, and the team window opens with a target id.
 */
using UnityEngine;

public class HelpProxy
{
	public static void DragTargetToPanel(UIPanel panel , Transform tf , float strength)
	{
		if (panel && tf)
			panel.DragTargetToPanel( tf , strength );
	}
	
	public static void DragTargetToPanel(UIPanel panel , Transform tf)
	{
		if (panel && tf)
			panel.DragTargetToPanel( tf , 13f );
	}
	
	public static void OpenTeamTarget(int targetId)
	{
		UIManager.Instance.OpenUI( "UITeam" , new UITeamData(true , targetId) );
	}
}
