/// <summary>
/// Window data that adds an untyped parameter array to UITalkBaseData.
/// </summary>
public class UITaskAwardData : UITalkBaseData
{
	public object[] arrParams;
}
