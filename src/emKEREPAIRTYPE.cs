
/// <summary>
/// 0 is the error value.
/// </summary>
public enum emKEREPAIRTYPE
{
	emREPAIR_ERROR = 0,		// 错误
	emREPAIR_COMMON = 1,	// 普通修理
	emREPAIR_SPECIAL,		// 特殊修理
}
