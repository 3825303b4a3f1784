/*
 * One help tab: UIHelp shows it once the player's level reaches mShowLv, and HelpTab fetches its
 * entries by mFilterId.
 */
using UnityEngine;

using Google.ProtocolBuffers;

public class HelpInfoFilter
{
	public int mFilterId;
	public int mShowLv;
	public string mFilterName;
	public string mImage;
}
