/// <summary>
/// Automatic play of the local player beside auto fight, task, medicine, collect and protect;
/// Player ticks it with the others. Nothing in the client turns it on yet, so a tick does
/// nothing.
/// </summary>
public class AutoAi
{
    public static readonly AutoAi instance = new AutoAi();

    public void FixedUpdate()
    {
    }
}
