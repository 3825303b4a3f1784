using Networking;

/// <summary>
/// The view of one item as the server sends it in item, mail, profile and exchange packets.
/// It carries the item id; Item.CreateItem builds the client item from it.
/// </summary>
public class VIEWITEMINFO
{
    public uint dwID;

    public void Decode(PacketDecoder pd)
    {
        dwID = pd.UnpackUInt();
    }

    /// <summary>
    /// Equipment in mails and profiles is sent as the same item view.
    /// </summary>
    public void DecodeFromEquip(PacketDecoder pd)
    {
        Decode(pd);
    }
}
