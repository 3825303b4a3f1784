/// <summary>
/// Carries which mail tab, MailBox or MailSend, the window opens on.
/// </summary>
public class UIMailData : UIData
{
    public enum State
    {
        MailBox,
        MailSend
    }

    public UIMailData(State startState)
    {
        StartState = startState;
    }

    public State StartState { get; private set; }
}
