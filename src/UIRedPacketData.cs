/// <summary>
/// The data UIRedPacket is opened with from the chat (the red packet button or a red packet link);
/// it carries nothing more: the window shows the player's red packets.
/// </summary>
public class UIRedPacketData : UIData
{
}
