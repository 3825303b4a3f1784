
/// <summary>
/// Values 6, 7 and 9 are skipped; the explicit 8, 10 and 11 pin the later members, so Guard is 13
/// and Pet is 14.
/// </summary>
public enum NpcKind
{
	Unknown = -1,              
	Normal,              //  0 - 生物  
	Player,              //  1 - 玩家
	Partener,            //  2 - 同伴
	Dialoger,            //  3 - 对话Npc
	Silencer,            //  4 - 哑巴Npc
	SilencerNoname,      //  5 - 哑巴无名Npc
	/// <summary>
	/// Setting this to 8 leaves a gap after 5; members written after it continue counting from
	/// here.
	/// </summary>
	Peace = 8,            //  8 - 和平状态|建筑物

	DialogerPeace = 10,   // 10 - 和平状态对话NPC
	SilencerPeace = 11,   // 11 - 和平状态哑巴NPC
	SilencerNonamePeace, // 12 - 和平状态哑巴无名NPC
	Guard,               // 13 - 待传送卫兵
    Pet,                 // 14 - 宠物NPC
    /// <summary>
    /// kind_num is one past Pet, so it is 15, not the count of defined kinds.
    /// </summary>
    kind_num,
}
