/*
 * Holds a target player's id and level for a transmit request.
 */
using UnityEngine;

public class FamilyTransmitData
{
    public int mPlayerID;
    public int mPlayerLevel;
}
