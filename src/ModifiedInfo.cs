/// <summary>
/// Records an integer attribute change as its previous value, current value and their difference,
/// with a string for attributes whose value is text.
/// </summary>
public class ModifiedInfo
{

    public int preValue = 0;
    public int curValue = 0;
    public int nOffset = 0;
    public string str;       //人物名称等需要服务器属箓某本身为字符串的属性

    public ModifiedInfo(int _preValue, int _curValue, string _str)
    {
        preValue = _preValue;
        curValue = _curValue;
        // Difference is current minus previous, so 80 to 95 gives 15 and 95 to 80 gives -15.
        nOffset = curValue - preValue;
        str = _str;
    }

    public ModifiedInfo()
    {
        preValue = curValue = nOffset =0;
        str = string.Empty;
    }

    public void SetIntValue(int _preValue, int _curValue)
    {
        preValue = _preValue;
        curValue = _curValue;
        nOffset = curValue - preValue;
    }
}
