/*
 * Declares one parameterless TimerUpdate method that implementers supply; nothing here sets when
 * it runs.
 */
namespace SimpleFramework
{
    #region Interface ITimerBehaviour
    
    public interface ITimerBehaviour
    {
        void TimerUpdate();    
    };

    #endregion Interface ITimerBehaviour
}
