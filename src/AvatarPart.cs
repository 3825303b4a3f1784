/// <summary>
/// Mesh parts of an avatar that AvatarMesh.SetMesh loads apart from the skeleton: the weapon, at
/// the weapon's equipment part, and a second weapon in the slot after the equipment parts.
/// </summary>
public enum AvatarPart
{
    MeshWeapon = ePlayerActorEquipPart.Weapon,
    MeshWeapon2 = ePlayerActorEquipPart.Max,
}
