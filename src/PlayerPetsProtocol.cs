/*
 * Dispatches pet packets from the server. ProtocolProcess parses only the shared header to read
 * bySynType, then passes the same packet and offset to a handler that parses its full struct. Base
 * packets set autoSummon and aiMode and rebuild the battle queue. Data packets add or replace one
 * pet, and delete packets remove one. Unknown sync types are ignored.
 */
using Networking;

#region S2C

public partial class PlayerPets
{
    public void ProtocolProcess(byte[] packet, int startIndex)
    {
        PET_PROTOCOL_BASE protocol = Protocol.Parse<PET_PROTOCOL_BASE>(packet, startIndex);
        switch ((KPET_SYNC_TYPE)protocol.bySynType)
        {
            case KPET_SYNC_TYPE.emPET_SYNC_BASE:
                ProtocolS2CBase(packet, startIndex);
                break;
            case KPET_SYNC_TYPE.emPET_SYNC_DATA:
                ProtocolS2CPetItem(packet, startIndex);
                break;
            case KPET_SYNC_TYPE.emPET_SYNC_DEL:
                ProtocolS2CDel(packet, startIndex);
                break;
            default:
                break;
        }
    }

    void ProtocolS2CBase(byte[] packet, int startIndex)
    {
        PET_PROTOCOL_BASEDATA protocol = Protocol.Parse<PET_PROTOCOL_BASEDATA>(packet, startIndex);
        // Writes go to Player.me.mPets rather than to this instance.
        Player.me.mPets.autoSummon = (protocol.byAutoSummon > 0);
        Player.me.mPets.aiMode = (PlayerPets.AIMode)protocol.byAiMode;

        // Clearing first makes the queue match the server array slot for slot.
        Player.me.mPets.ClearBattleQueue();
        for (int i = 0; i < protocol.arBattleQueue.Length; ++i )
        {
            Player.me.mPets.SetBattleQueue(protocol.arBattleQueue[i]);
        }
    }

    void ProtocolS2CPetItem(byte[] packet, int startIndex)
    {
        PET_PROTOCOL_DATA petProto = Protocol.Parse<PET_PROTOCOL_DATA>(packet, startIndex);
        PetItem newPet = new PetItem();
        newPet.InitItemFromSync(petProto);
        SetDicAllPetData(newPet);
    }

    void ProtocolS2CDel(byte[] packet, int startIndex)
    {
        PET_PROTOCOL_DEL delProto = Protocol.Parse<PET_PROTOCOL_DEL>(packet, startIndex);
        DelPetData(delProto.nID);

        // Broadcast after the delete, so listeners already see the pet gone.
        Messenger<int>.Broadcast("Key_PetDelete", delProto.nID);
    }
}

#endregion
