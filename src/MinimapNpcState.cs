/*
 * Byte-sized minimap marker kinds, numbered 0 to 4.
 */
using UnityEngine;

public enum MinimapNpcState : byte
{
    player = 0,
    enemy = 1,
    npc = 2,
    self = 3,
    hide = 4,
}
