
#region 活动子类型枚举

/// <summary>
/// Implicit from 0 in the order listed.
/// </summary>
public enum eActSubType
{
	single,			//单人类型
	team,			//组队类型
	kin,			//家族
	country,		//国家
	pk,				//PK

}

#endregion
