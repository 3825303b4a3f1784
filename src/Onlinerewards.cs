/// <summary>
/// Online rewards of the welfare (福利) screen for the Lua scripts: what the server tells about
/// them is broadcast under the Key_UIWeal* keys that the welfare screen listens to. The screen
/// may be closed, so nobody listening is no fault.
/// </summary>
public class Onlinerewards
{
    public static Onlinerewards Instance = new Onlinerewards();

    /// <summary>Online time counted so far, in seconds.</summary>
    public void SetProcess_Time(int time)
    {
        Messenger<int>.Broadcast(Messenger.Key_UIWealTime, time, MessengerMode.DONT_REQUIRE_LISTENER);
    }

    /// <summary>Turns the reward of that index to the shown (taken) side.</summary>
    public void ShowTrun(int index)
    {
        Messenger<int>.Broadcast(Messenger.Key_UIWealTrue, index, MessengerMode.DONT_REQUIRE_LISTENER);
    }

    public void IsFull(int full)
    {
        Messenger<int>.Broadcast(Messenger.Key_UIWealIsFull, full, MessengerMode.DONT_REQUIRE_LISTENER);
    }

    /// <summary>Tells the welfare button of the main screen what to show.</summary>
    public void NoticeToWealBtn(int arg0, int arg1, int arg2)
    {
        Messenger<int, int, int>.Broadcast(Messenger.Key_UIWealNoticeToWealBtn, arg0, arg1, arg2, MessengerMode.DONT_REQUIRE_LISTENER);
    }
}
