/// <summary>
/// Description of a job shown when choosing a role. Columns: job id, description ("\n" for a
/// line break).
/// </summary>
public class roleDescription : TabItemBase
{
    public string desc;

    public override void AnalyzeData(string[] strData)
    {
        id = int.Parse(strData[0]);
        desc = strData[1];
    }
}
