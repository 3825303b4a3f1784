namespace Networking
{
    /// <summary>
    /// An item handed in through a script window: its place in the window's grid and its id.
    /// </summary>
    public class KITEM
    {
        public ushort byX;
        public ushort byY;
        public uint dwId;
    }
}
