
#region 副本元素生命周期枚举

// 副本元素生命周期
public enum eDungeonElement
{
	e_none,		// 副本元素                             ：副本元素
	e_fight,	// 战斗元素                               ：战斗元素
	e_trigger,	// 触发器元素                    ：触发元素
	e_move,		// 镜头移动元素                 ：镜头移动
	e_ovo,		// oVo触发器元素             ：oVo触发器元素
	e_cvy,		// cVy触发器元素               ：cVy触发器元素

	e_action,   //动作器元素
}

#endregion
