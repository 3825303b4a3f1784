
/// <summary>
/// Item suite kinds; zero is the error value, then gold and green.
/// </summary>
public enum SUITE_TYPE
{
	emITEM_SUITE_ERROR = 0,
	emITEM_SUITE_GOLD,
	emITEM_SUITE_GREEN,
}
