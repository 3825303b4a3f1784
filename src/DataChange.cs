/// <summary>
/// One map line: its number and its status (0 none, else the status sprite UIChangeline shows).
/// </summary>
public class DataChange
{
    public int ChangeNum;
    public int ChangeStatu;
}
