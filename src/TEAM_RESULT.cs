
/// <summary>
/// Team operation results; zero is success, and the enum is internal by default.
/// </summary>
enum TEAM_RESULT
{
	emKTEAM_RESULT_SUCCEED = 0,
	emKTEAM_RESULT_CLOSE,
	emKTEAM_RESULT_FULL,
	emKTEAM_RESULT_INTEAM,
	emKTEAM_RESULT_CAMP_NOT_FIT,
	emKTEAM_RESULT_NOT_ONLINE,
	emKTEAM_RESULT_NOT_FOUND,
	emKTEAM_RESULT_UNKNOWN,
}
