-- Npc: an npc's values at its level, asked as a template takes a level (NpcTemplate.InitNpcLevelData:
-- Life, Defense, AR, the resists, the damage bases, MinDamage and MaxDamage):
-- GetLevelData(class, name, series, level, params) is the class's value of the name for a level,
-- times the level. The client asks for the class "default"; a name that the class lacks is 0.
Npc = {}

Npc.tbLevelData = {
	default = { Life = 100, Defense = 10, AR = 10, GoldDamageBase = 10 },
}

function Npc.GetLevelData(szClass, szName, nSeries, nLevel, tbParam)
	local tbData = Npc.tbLevelData[szClass] or {}
	return (tbData[szName] or 0) * nLevel
end
