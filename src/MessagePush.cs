using UnityEngine;

/// <summary>
/// The component that LoadNtModulState adds to GameData's object on iOS to schedule the local
/// notifications listed in message_push.json (GameData.mMessagePush). Nothing calls it beyond
/// adding it; there is no notification service off the device.
/// </summary>
public class MessagePush : MonoBehaviour
{
}
