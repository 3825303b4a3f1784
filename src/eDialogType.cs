
/// <summary>
/// Dialog kinds: task accept, task reward, plain dialog; zero is none.
/// </summary>
public enum eDialogType
{
    non = 0,
    TaskAccept = 1,
    TaskReWard = 2,
    Dialog = 3,
}
