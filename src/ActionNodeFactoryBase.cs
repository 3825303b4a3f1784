/// <summary>
/// Creates the steps of one type; ActionTable finds it by the name the steps are saved under.
/// </summary>
public abstract class ActionNodeFactoryBase
{
    public abstract string GetName();

    public abstract ActionNode CreateNode();
}
