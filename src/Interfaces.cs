/// <summary>
/// Declares contracts for a message-driven layout. IController registers command types and view
/// command lists by message name and executes commands for an IMessage. ICommand and IView each
/// handle one IMessage. IManager adds a named Init, Update and UnInit lifecycle, login, logout and
/// server-switch hooks, and packet processing from a start index.
/// </summary>
public interface ICommand
{
    void Execute(IMessage message);
}

public interface IController
{
    void RegisterCommand(string messageName, System.Type commandType);
    void RegisterViewCommand(IView view, string[] commandNames);
    void ExecuteCommand(IMessage message);
    void RemoveCommand(string messageName);
    void RemoveViewCommand(IView view, string[] commandNames);
    bool HasCommand(string messageName);
}

public interface ILuaWrap
{
    void Register();
}

public interface IManager
{
    string GetName();
    bool Init();
    void UnInit();
    void Update();
    void OnLoginOver();
    void OnLogout();
    void OnSwitchServer();
    void OnSwitchServerOver();
    void ProtocolProcess(byte[] packet, int startIndex);
}

public interface IMessage
{
    string Name { get; }
    object Body { get; set; }
    string Type { get; set; }
    string ToString();
}

public interface IPoolObjectInterface
{
    void ClearAllData();
    void Destroy();
}

public interface IView
{
    void OnMessage(IMessage message);
}
