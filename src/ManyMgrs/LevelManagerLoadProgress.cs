namespace ManyMgrs
{
    /// <summary>
    /// How far the level being loaded has come, from 0 to 1; handed on with MSG_LevelLoad so the
    /// loading screen can show it while the level manager advances it.
    /// </summary>
    public class LevelManagerLoadProgress
    {
        public float progress;
    }
}
