/// <summary>
/// One row of the loading tips table; maxLv -1 means no upper level limit.
/// </summary>
public class SLTipsData {
    public int minLv; // 适用最小等级
    public int maxLv; // 适用最大等级
    public int job; // 职业 -1:不区分职业 0:战士，1：牧师，2：法师，3：圣骑
    public string param0; // 适用之 提示参数0
    public string param1; // 适用之 提示参数1
    public string[] bgNames; // 适用之 背景图
    public string[] texts; // 适用之 文本提示
}
