namespace FendeDex
{
    /// <summary>
    /// Member rights checked through the Lua table "Family" like FamilyRights, numbered on after
    /// FamilyRight's.
    /// </summary>
    public static class EMEMBER_RIGHT
    {
        public const int emright_handle_bonus = 24;    // set the bank's bonus share
    }
}
