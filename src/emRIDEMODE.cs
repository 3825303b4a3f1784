
/// <summary>
/// RM_NULL is 0 and means unknown.
/// </summary>
public enum emRIDEMODE
{
	RM_NULL,				// 未知
	RM_SINGLE,				// 单人骑乘
	RM_MULTI_DRIVER,		// 多人骑乘驾驶员
	RM_MULTI_PASSENGER,		// 多人骑乘乘客
}
