/// <summary>
/// NPC target kinds; Count sits last, so its value, 9, equals the entries before it.
/// </summary>
public enum NpcEnum
{
    None,
    Go_EuipUp,
    Go_Shop,
    Go_Challenge,
    Go_Notice,
    Go_Arean,
    Go_Worship, //膜拜
    Go_Battle,  //战场副本
    Go_Wild,    //野外挑战副本
    Count,
}
