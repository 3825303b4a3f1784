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
    // What the player's own equipment carries beyond its row (ITEM_SYNC only): its enhance (star)
    // level, its random attributes (their count, then Item.RAND_ATT_BYTES as in a chat link) and
    // the gem of each slot (an empty index for none).
    public const int GEM_SLOTS = 4;
    public byte byEnhance;
    public byte byRandAttCount;
    public byte[] abyRandAtt = new byte[Item.RAND_ATT_BYTES];
    public ItemIndex[] aGems = new ItemIndex[0];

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
    /// The enhance level, the random attributes, then the gem of each of the GEM_SLOTS slots: its
    /// index (genre, detail, particular, level).
    /// </summary>
    public void DecodeDevelop(PacketDecoder pd)
    {
        byEnhance = pd.UnpackByte();
        byRandAttCount = pd.UnpackByte();
        abyRandAtt = pd.UnpackByteArray(Item.RAND_ATT_BYTES);
        aGems = new ItemIndex[GEM_SLOTS];
        for (int i = 0; i < aGems.Length; i++)
        {
            aGems[i] = ItemIndex.CreateNew(pd.UnpackByte(), pd.UnpackUShort(), pd.UnpackUShort(), pd.UnpackByte());
        }
    }

    /// <summary>
    /// Equipment in mails and profiles is sent as the same item view.
    /// </summary>
    public void DecodeFromEquip(PacketDecoder pd)
    {
        Decode(pd);
    }
}
