
/// <summary>
/// Quality tiers run 0 to 12 in order, with black, Locked and Null pinned at 253 to 255.
/// </summary>
public enum PropQuality
{
	Normal = 0,	
	Green,
	Blue,
	Purple,
	Orange,
    Orange2,
    Orange3,
    Red1,
    Red2,
    Red3,
    Gold1,
    Gold2,
    Gold3,
    black = 253,
	Locked = 254,
	Null = 255,
}
