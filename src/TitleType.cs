
/// <summary>
/// None is 3, not 0, so a default-initialised value reads as Item.
/// </summary>
public enum TitleType
{
	Item        = 0,  // 物品
	Player      = 1,  // 玩家
	Enemy       = 2,  // 敌人
	None        = 3,
}
