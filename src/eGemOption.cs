
/// <summary>
/// Gem operations from attach through two upgrades; zero is Unknow.
/// </summary>
public enum eGemOption
{
	Unknow = 0,
	Attach,
	UnAttach,
	OpenSlot,
	BUpgrade,
	EUpgrade,
}
