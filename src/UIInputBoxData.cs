using System;

/// <summary>
/// The data the input box window is opened with: its hint, the value it starts with, and what is
/// done with the value typed.
/// </summary>
public class UIInputBoxData : UIData
{
    public string tips;
    public string value;
    public Action<string> callback;
}
