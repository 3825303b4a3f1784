/// <summary>
/// One gem row of the gemShowData table.
/// </summary>
public class GemShowData
{
    public ItemIndex Index;
    public string Name;
}
