/*
 * Message carrying the sender and its selected index.
 */
using UnityEngine;

public struct MSG_SelectItem
{
    public object sender;
    public int selectIdx;
}
