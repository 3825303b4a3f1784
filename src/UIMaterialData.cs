/*
 * Carries the material type id the window should open already expanded.
 */
using LuaInterface;

public class UIMaterialData : UIData
{
	public int SelFBType
	{
		get;
		private set;
	}

	public override void AnalyzeToData2(LuaTable param2)
	{
	}

	public UIMaterialData(int openType)
	{
		SelFBType = openType;
	}
}
