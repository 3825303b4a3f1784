/// <summary>
/// Callback receiving a single bool, isOk, for message box results.
/// </summary>
public delegate void UIMsgBoxCallBack(bool isOk);
