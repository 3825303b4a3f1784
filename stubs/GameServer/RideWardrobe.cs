// Stands in for the game server's check of a skin's activation (not rebuilt): the wardrobe tabs of
// the god ride, wing, god equipment and god weapon windows (UIWingExBase: eFunctionGodRide,
// eFunctionWing, eFunctionGodEquipment, eFunctionWeapon) activate a piece of wardrobe type 2
// (emWARDROBE_HORSE), 4 (emWARDROBE_BACK), 5 (emWARDROBE_MASK) or 3 (emWARDROBE_WEAPON) with the
// wardrobe request of Wardrobe.cs, which asks MayActivate first. Such a skin's condition is the
// role's level (the client's wbhorse, wbback, wbmask and wbweapon rows, ReqActive1Type 1 and
// ReqActive1Value: 201 白馬, 401 青羽, 501 青面 and 301 青鋒劍 level 1, 202 黑馬, 402 赤羽, 502 鬼面 and 302 赤霄劍
// level 99); a piece below its level is refused.
using System.Collections.Generic;

partial class Game
{
    const byte WardrobeHorse = 2, WardrobeBack = 4, WardrobeMask = 5;
    static readonly Dictionary<(byte, uint), int> SkinLevels = new Dictionary<(byte, uint), int>
    {
        [(WardrobeHorse, 201)] = 1, [(WardrobeHorse, 202)] = 99, [(WardrobeBack, 401)] = 1, [(WardrobeBack, 402)] = 99,
        [(WardrobeMask, 501)] = 1, [(WardrobeMask, 502)] = 99, [(WardrobeWeapon, 301)] = 1, [(WardrobeWeapon, 302)] = 99,
    };

    /// <summary>Whether the role meets the activation condition of the wardrobe piece.</summary>
    bool MayActivate(byte type, uint id)
    {
        return !SkinLevels.TryGetValue((type, id), out int level) || mRole.Level >= level;
    }
}
