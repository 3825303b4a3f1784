
/// <summary>
/// Battle result kinds, explicitly numbered zero to two.
/// </summary>
public enum eBattleResultType
{
	eJiangHuShiLian			= 0,
	eEndlessTower			= 1,
    eLockMonsterTower		= 2,
}
