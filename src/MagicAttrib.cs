/// <summary>
/// One magic attribute: its code and three values (their meaning depends on the code). The server
/// sends it as four ints; a default MagicAttrib has no value array until one is given.
/// </summary>
public struct MagicAttrib
{
    public MAGIC_ATTRIB attribType;
    public int[] value;

    public MagicAttrib(MAGIC_ATTRIB type, int value1, int value2, int value3)
    {
        attribType = type;
        value = new int[] { value1, value2, value3 };
    }

    /// <summary>
    /// Sets all three values back to 0; the code stays.
    /// </summary>
    public void ResetAll()
    {
        if (value == null)
            value = new int[3];
        for (int i = 0; i < value.Length; i++)
            value[i] = 0;
    }
}
