-- The client's scripts (the sc bundle): LuaScriptBehaviour runs this file first, then the files that
-- Get3rdScript and GetLoadScript name (lua/<Table>.lua beside it, one file a script table), then Init.

function Get3rdScript()
	return {}
end

-- One line a script file, in alphabetical order.
function GetLoadScript()
	return {
		"lua/ExchangeCoin",
		"lua/Family",
		"lua/FamilyBoiteLua",
		"lua/FightSkill",
		"lua/GoldSilverTower",
		"lua/GuessGame",
		"lua/Map",
		"lua/NewbieGuide",
		"lua/Npc",
		"lua/RandAward",
		"lua/RedPacket",
		"lua/Relation",
		"lua/Relations",
		"lua/ServerCall",
		"lua/UIProfile",
		"lua/UISkillPosition",
		"lua/WAndGW",
		"lua/Weal",
		"lua/WebApi",
	}
end

function Init()
end

-- UIManager asks, as each window opens, for the script table that a UILuaAgent runs in it: a
-- script file sets UILuaAgentClass[<window>] = "<Table>" for its own window.
UILuaAgentClass = {}

function GetUILuaAgentClass(window)
	return UILuaAgentClass[window]
end
