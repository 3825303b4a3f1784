/*
 * Maps player equipment parts to their part names and asset bundle paths. Part names come from a
 * fixed table indexed by the part enum value, so the enum order must match its eleven entries.
 */
using UnityEngine;
using System;

public static class ActorDefine
{
    public readonly static string[] playerActorEquipPartName =
    {
        "Helm",
        "Body",
        "Weapon",
        "Horse",
        "Foot",

        "Belt",
        "Back",
        "Mask",
        "Coat",
        "Pants",

        "Headdress",
    };

    /// <summary>
    /// The player class and suit id are accepted but do not affect the result.
    /// </summary>
    public static string GetPlayerEquipmentPartName( ePlayerDefId playerClass, int suitId, ePlayerActorEquipPart part )
    {
        string name = playerActorEquipPartName[ (int)part ];

        return name;
    }

    public static string GetPlayerEquipmentBundleName( ePlayerDefId playerClass, int suitId, ePlayerActorEquipPart part, string resName )
    {
        string bundleName = string.Empty;

        // Horse, Back and Mask load from shared skeleton folders keyed only by resource name.
        // Every other part lives under a per-class, per-suit folder: class 3, suit 7 and resource
        // Helm01 give actormesh/player/class03_07/helm01.
        switch(part)
        {
            case ePlayerActorEquipPart.Horse:
                bundleName = "actorskeleton/mount/" + resName.ToLower();
                break;
            case ePlayerActorEquipPart.Back:
                bundleName = "actorskeleton/wings/" + resName.ToLower();
                break;
            case ePlayerActorEquipPart.Mask:
                bundleName = "actorskeleton/mask/" + resName.ToLower();
                break;
            default:
                bundleName = string.Format( "actormesh/player/class{0:D2}_{1:D2}/{2}", (int)playerClass, suitId, resName.ToLower() );
                break;
        }        

        return bundleName;
    }
}
