/// <summary>
/// Five trainable attributes, explicitly numbered zero to four.
/// </summary>
public enum eRoleTrainAttr
{
    RTA_Life = 0,
    RTA_Attack = 1,
    RTA_Defence = 2,
    RTA_Critical = 3,
    RTA_Dodge = 4,
}
