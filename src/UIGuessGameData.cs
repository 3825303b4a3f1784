/// <summary>
/// Requests the quiz activity info from the server whenever this data object is constructed.
/// </summary>
public class UIGuessGameData : UIData
{
    public UIGuessGameData() : base()
    {
        Singleton<GuessGameManager>.Instance.C2SGetGameGuessInfo();
    }
}
