namespace Networking
{
    /// <summary>
    /// The gateway's log-in queue state (B2C_NOTIFY_PLAYER_QUEUE): the zero-based place in the
    /// queue, then the estimated wait.
    /// </summary>
    public class QueueInfo : KgProtocol
    {
        public int queueIndex;
        public int queueWaitTime;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            queueIndex = pd.UnpackInt();
            queueWaitTime = pd.UnpackInt();
        }
    }
}
