using LuaInterface;

/// <summary>
/// The data a window is opened with (UIManager.OpenUI(name, data)), kept in its UIInfo until the
/// window lets it go. The server fills it by name: OpenUITextProto builds "{window}Data" and calls
/// AnalyzeToData with the text it sent, OpenUITextProto2 calls AnalyzeToData2 with a Lua table,
/// and OnEventSendToUI hands later server data to the open window's data.
/// </summary>
public class UIData
{
    /// <summary>
    /// Reads the server's text (custom) and bytes (data) into this window's data.
    /// </summary>
    public virtual void AnalyzeToData(string custom, byte[] data)
    {
    }

    /// <summary>
    /// Reads the table the server's script sent into this window's data.
    /// </summary>
    public virtual void AnalyzeToData2(LuaTable param)
    {
    }

    /// <summary>
    /// Called when the window drops its data (on close, or when the data is replaced or removed).
    /// </summary>
    public virtual void Release()
    {
    }
}
