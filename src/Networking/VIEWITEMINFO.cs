using Networking;

/// <summary>
/// The view of one item as the server sends it in item, mail, profile and exchange packets.
/// It carries the item id, index and count; Item.CreateItem builds the client item from it.
/// </summary>
public class VIEWITEMINFO
{
    public uint dwID;
    public byte byGenre;
    public ushort wDetail;
    public ushort wParticular;
    public byte byLevel;
    public ushort wCount;

    public void Decode(PacketDecoder pd)
    {
        dwID = pd.UnpackUInt();
        byGenre = pd.UnpackByte();
        wDetail = pd.UnpackUShort();
        wParticular = pd.UnpackUShort();
        byLevel = pd.UnpackByte();
        wCount = pd.UnpackUShort();
    }

    /// <summary>
    /// Equipment in mails and profiles is sent as the same item view.
    /// </summary>
    public void DecodeFromEquip(PacketDecoder pd)
    {
        Decode(pd);
    }
}
