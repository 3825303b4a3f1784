
/// <summary>
/// Box quality tiers numbered 0 to 5, from Normal up to Red.
/// </summary>
public enum RoundBoxQuality
{
	Normal = 0,	
	Green = 1,
	Blue = 2,
	Purple = 3,
	Orange = 4,
	Red = 5,
}
