/// <summary>
/// Exposes one static LuaStringBuffer field, null until assigned, shared across the program.
/// </summary>
public static class TestProtol
{
    public static LuaStringBuffer data = null;
}
