/// <summary>
/// Numbered from 0: 0 is operable, 1 is not yet open, 2 is not activated.
/// </summary>
public enum SystemState
{
    State_CanHandled = 0,   //可操作
    State_UnHandled,        //未开放
    State_None,             //未激活
};
