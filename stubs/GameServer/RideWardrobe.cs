// Stands in for the game server's check of a mount skin's activation (not rebuilt): the god ride
// window's wardrobe tab (UIWingExBase, eFunctionGodRide) activates a piece of wardrobe type 2
// (emWARDROBE_HORSE) with the wardrobe request of Wardrobe.cs, which asks MayActivate first. A mount
// skin's condition is the role's level (the client's wbhorse rows, ReqActive1Type 1 and
// ReqActive1Value: 201 白馬 level 1, 202 黑馬 level 99); a piece below its level is refused.
using System.Collections.Generic;

partial class Game
{
    const byte WardrobeHorse = 2;
    static readonly Dictionary<uint, int> HorseSkinLevels = new Dictionary<uint, int> { [201] = 1, [202] = 99 };

    /// <summary>Whether the role meets the activation condition of the wardrobe piece.</summary>
    bool MayActivate(byte type, uint id)
    {
        return type != WardrobeHorse || !HorseSkinLevels.TryGetValue(id, out int level) || mRole.Level >= level;
    }
}
