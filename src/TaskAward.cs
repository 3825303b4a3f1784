using System.Collections.Generic;

/// <summary>
/// For an item award, values holds the id and itemCnt holds the count.
/// </summary>
public struct TaskAward
{
    // 奖励类型 
    // exp   属性值
    // money 属性值
    // item  属性：id/数量【用itemCnt记录】
    public string type;

    // 属性值放这里, 例如exp 无item
    public List<int> values;

    // 条件类型列表
    public List<string> conditions;

    // 物品数量, 只对item有用
    public int itemCnt;
}
