
/// <summary>
/// o_max is the count.
/// </summary>
public enum eOrder
{
    o_ui = 0,//ui 模型  分辨率
    o_default = 1,//默认
    o_back = 2,//方向
    o_max = 3,
}
