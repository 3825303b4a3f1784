namespace FendeDex
{
    /// <summary>
    /// Who a family mail goes to.
    /// </summary>
    public enum FamilyMailType
    {
        All,
        Manager,
    }
}
