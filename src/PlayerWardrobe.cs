/*
 * Keeps the client copy of every wardrobe and changes it only from server packets. ProtocolProcess
 * reads the common header to pick the wardrobe and the sync kind. It then parses the same bytes
 * again as that kind's message, updates the piece through GetOrAddItem and broadcasts a Messenger
 * key for the interface. The Apply methods build a message, and Send stamps the shared header
 * fields on it before handing it to KgNetAgent. None of them touches local state, which changes
 * only when the matching sync arrives.
 */
using Networking;

/// <summary>
/// The local player's wardrobes, one per KE_WardrobeType. The server syncs them through the
/// wardrobe messages (WARDROBE_SYNC_TYPE); the Apply calls ask the server for a change, which
/// comes back as such a sync.
/// </summary>
public class PlayerWardrobe
{
    /// <summary>
    /// One wardrobe per type, indexed by the KE_WardrobeType value. The COUNT member sizes the
    /// array, so every value below it has a slot.
    /// </summary>
    WardrobeBase[] mWardrobes = new WardrobeBase[(int)KE_WardrobeType.emWARDROBE_TYPE_COUNT];

    public PlayerWardrobe()
    {
        // Fills every slot up front, so GetWardrobe never returns null for an index in range. The
        // wardrobe at index i is built with type i.
        for (int i = 0; i < mWardrobes.Length; ++i)
        {
            mWardrobes[i] = new WardrobeBase((KE_WardrobeType)i);
        }
    }

    /// <summary>
    /// Returns null for an index outside 0..COUNT-1, such as a header byte naming a type this
    /// client has no slot for. ProtocolProcess drops such packets.
    /// </summary>
    public WardrobeBase GetWardrobe(int type)
    {
        if (type < 0 || type >= mWardrobes.Length)
        {
            return null;
        }
        return mWardrobes[type];
    }

    #region S2C
    public void ProtocolProcess(byte[] packet, int startIndex)
    {
        // The header is parsed only to read the sync kind and wardrobe type. Every case below
        // parses again from the same startIndex, because each message extends
        // WARDROBE_PROTOCOL_BASE, as Send's parameter type shows.
        WARDROBE_PROTOCOL_BASE head = Protocol.Parse<WARDROBE_PROTOCOL_BASE>(packet, startIndex);
        WARDROBE_SYNC_TYPE synType = (WARDROBE_SYNC_TYPE)head.bySynType;
        WardrobeBase wardrobe = GetWardrobe(head.byWardrobeType);
        // Each parsed message goes to EndParse once its fields are copied out. Values needed after
        // that are read into locals first, as id is in the cases below.
        Protocol.EndParse(head);
        if (wardrobe == null)
        {
            return;
        }
        // Sync kinds not listed fall through the switch and change nothing.
        switch (synType)
        {
            case WARDROBE_SYNC_TYPE.emWARDROBE_SYNC_ITEM_DATA:
                {
                    // Full item data creates the piece if it is new and overwrites all its fields,
                    // with no broadcast.
                    WARDROBE_PROTOCOL_ITEM proto = Protocol.Parse<WARDROBE_PROTOCOL_ITEM>(packet, startIndex);
                    WardrobeItem item = wardrobe.GetOrAddItem(proto.dwId);
                    item.byLevel = proto.byLevel;
                    item.status = (WardrobeItem.StatusType)proto.byStatus;
                    item.byTimeoutType = proto.byTimeoutType;
                    item.timeOut = proto.dwTimeout;
                    item.colorScheme = proto.dwChangeColorScheme;
                    item.colorScheme2 = proto.dwChangeColorScheme2;
                    Protocol.EndParse(proto);
                }
                break;
            case WARDROBE_SYNC_TYPE.emWARDROBE_SYNC_ACTIVATION:
                {
                    WARDROBE_PROTOCOL_ID proto = Protocol.Parse<WARDROBE_PROTOCOL_ID>(packet, startIndex);
                    uint id = proto.dwId;
                    Protocol.EndParse(proto);
                    // Activation sets only the status. Its broadcast carries the wardrobe type as
                    // well as the id.
                    wardrobe.GetOrAddItem(id).status = WardrobeItem.StatusType.emWARDROBE_STATUS_ACTIVE;
                    Messenger<KE_WardrobeType, uint>.Broadcast("Key_WardrobeActive", wardrobe.mType, id);
                }
                break;
            case WARDROBE_SYNC_TYPE.emWARDROBE_SYNC_EQUIP:
                {
                    WARDROBE_PROTOCOL_ID proto = Protocol.Parse<WARDROBE_PROTOCOL_ID>(packet, startIndex);
                    uint id = proto.dwId;
                    Protocol.EndParse(proto);
                    // Equip replaces whatever piece was current in this wardrobe. No unequip is
                    // broadcast for the piece it displaces.
                    wardrobe.mCurEquipItem = wardrobe.GetOrAddItem(id);
                    Messenger<uint>.Broadcast("Key_WardrobeEquip", id);
                }
                break;
            case WARDROBE_SYNC_TYPE.emWARDROBE_SYNC_UNEQUIP:
                {
                    WARDROBE_PROTOCOL_ID proto = Protocol.Parse<WARDROBE_PROTOCOL_ID>(packet, startIndex);
                    uint id = proto.dwId;
                    Protocol.EndParse(proto);
                    // Clears the current piece only when the id matches it, so an unequip for
                    // another piece leaves the equipped one in place. The broadcast is sent either
                    // way.
                    if (wardrobe.mCurEquipItem != null && wardrobe.mCurEquipItem.id == id)
                    {
                        wardrobe.mCurEquipItem = null;
                    }
                    Messenger<uint>.Broadcast("Key_WardrobeUnequip", id);
                }
                break;
            case WARDROBE_SYNC_TYPE.emWARDROBE_SYNC_COLORATION:
                {
                    WARDROBE_PROTOCOL_COLORATION proto = Protocol.Parse<WARDROBE_PROTOCOL_COLORATION>(packet, startIndex);
                    WardrobeItem item = wardrobe.GetOrAddItem(proto.dwId);
                    item.colorScheme = proto.dwColor;
                    item.colorScheme2 = proto.dwColor2;
                    Protocol.EndParse(proto);
                    Messenger<uint>.Broadcast("Key_WardrobeDoColor", item.id);
                }
                break;
            case WARDROBE_SYNC_TYPE.emWARDROBE_SYNC_TIMEOUT:
                {
                    WARDROBE_PROTOCOL_TIMEOUT proto = Protocol.Parse<WARDROBE_PROTOCOL_TIMEOUT>(packet, startIndex);
                    // GetOrAddItem creates the piece if the timeout arrives before its item data.
                    WardrobeItem item = wardrobe.GetOrAddItem(proto.dwId);
                    item.byTimeoutType = proto.byTimeoutType;
                    item.timeOut = proto.dwTimeout;
                    Protocol.EndParse(proto);
                    Messenger<uint>.Broadcast("Key_WardrobeContinueTime", item.id);
                }
                break;
            case WARDROBE_SYNC_TYPE.emWARDROBE_SYNC_EXPIRED:
                {
                    WARDROBE_PROTOCOL_ID proto = Protocol.Parse<WARDROBE_PROTOCOL_ID>(packet, startIndex);
                    // Expiry changes only the status and broadcasts nothing.
                    wardrobe.GetOrAddItem(proto.dwId).status = WardrobeItem.StatusType.emWARDROBE_STATUS_EXPIRED;
                    Protocol.EndParse(proto);
                }
                break;
            case WARDROBE_SYNC_TYPE.emWARDROBE_SYNC_OLDLEVEL:
            case WARDROBE_SYNC_TYPE.emWARDROBE_SYNC_LEVEL:
                {
                    KWARDROBE_PROTOCOL_LEVEL proto = Protocol.Parse<KWARDROBE_PROTOCOL_LEVEL>(packet, startIndex);
                    WardrobeItem item = wardrobe.GetOrAddItem(proto.dwId);
                    // The old level is read before the overwrite so the change can be reported.
                    // For example, a piece at level 2 raised to 3 broadcasts SetLevel with 3 and
                    // LevelChange with 1.
                    int oldLevel = item.byLevel;
                    item.byLevel = proto.byLevel;
                    Protocol.EndParse(proto);
                    // OLDLEVEL only tells the level the piece already had.
                    if (synType == WARDROBE_SYNC_TYPE.emWARDROBE_SYNC_LEVEL)
                    {
                        Messenger<uint, byte>.Broadcast("Key_WardrobeSetLevel", item.id, item.byLevel);
                        Messenger<int>.Broadcast("Key_WardrobeLevelChange", item.byLevel - oldLevel);
                    }
                }
                break;
        }
    }
    #endregion

    #region C2S
    /// <summary>
    /// Every request travels as a PlayerExtend protocol with the wardrobe C2S id. Setting the sync
    /// kind and wardrobe type here leaves callers to fill only the body. type is cast to a byte, so
    /// values above 255 wrap.
    /// </summary>
    void Send(WARDROBE_PROTOCOL_BASE proto, WARDROBE_SYNC_TYPE synType, int type)
    {
        proto.ProtocolType = (byte)ProtocolEnum.PlayerExtend;
        proto.wProtocol = (ushort)KE_PLAYER_PROTOCOL.emPLAYER_C2S_WARDROBE;
        proto.bySynType = (byte)synType;
        proto.byWardrobeType = (byte)type;
        KgNetAgent.Instance.Send(proto);
    }

    /// <summary>
    /// Asks for piece id to be equipped. mCurEquipItem changes only when the EQUIP sync comes back.
    /// </summary>
    public void ApplyEquip(int type, uint id)
    {
        WARDROBE_PROTOCOL_ID proto = new WARDROBE_PROTOCOL_ID();
        proto.dwId = id;
        Send(proto, WARDROBE_SYNC_TYPE.emWARDROBE_SYNC_EQUIP, type);
    }

    public void ApplyUnEquip(int type, uint id)
    {
        WARDROBE_PROTOCOL_ID proto = new WARDROBE_PROTOCOL_ID();
        proto.dwId = id;
        Send(proto, WARDROBE_SYNC_TYPE.emWARDROBE_SYNC_UNEQUIP, type);
    }

    /// <summary>
    /// Activates a piece, dyed with the colors given (0 keeps its own).
    /// </summary>
    public void ApplyActivation(int type, uint id, uint color = 0, uint color2 = 0)
    {
        // The coloration message goes out under the ACTIVATION sync kind, so the colors travel
        // with the id.
        WARDROBE_PROTOCOL_COLORATION proto = new WARDROBE_PROTOCOL_COLORATION();
        proto.dwId = id;
        proto.dwColor = color;
        proto.dwColor2 = color2;
        Send(proto, WARDROBE_SYNC_TYPE.emWARDROBE_SYNC_ACTIVATION, type);
    }

    /// <summary>
    /// Dyes piece id. The coloration message carries the piece and its two colors only, so the
    /// scheme id is not sent.
    /// </summary>
    public void ApplyColoration(int type, uint id, uint color, uint color2, uint schemeId)
    {
        WARDROBE_PROTOCOL_COLORATION proto = new WARDROBE_PROTOCOL_COLORATION();
        proto.dwId = id;
        proto.dwColor = color;
        proto.dwColor2 = color2;
        Send(proto, WARDROBE_SYNC_TYPE.emWARDROBE_SYNC_COLORATION, type);
    }

    /// <summary>
    /// Sends only the id. The new timeout comes back in a TIMEOUT sync.
    /// </summary>
    public void ApplySetTimeOut(int type, uint id)
    {
        WARDROBE_PROTOCOL_ID proto = new WARDROBE_PROTOCOL_ID();
        proto.dwId = id;
        Send(proto, WARDROBE_SYNC_TYPE.emWARDROBE_SYNC_TIMEOUT, type);
    }

    public void ApplyStarUpgrade(int type, uint id)
    {
        // Only the id is filled. The resulting level arrives in a LEVEL sync, which broadcasts the
        // change.
        KWARDROBE_PROTOCOL_LEVEL proto = new KWARDROBE_PROTOCOL_LEVEL();
        proto.dwId = id;
        Send(proto, WARDROBE_SYNC_TYPE.emWARDROBE_SYNC_LEVEL, type);
    }
    #endregion
}
