-- The client's scripts (the sc bundle): LuaScriptBehaviour runs this file first, then the files that
-- Get3rdScript and GetLoadScript name (lua/<Table>.lua beside it, one file a script table), then Init.

function Get3rdScript()
	return {}
end

-- One line a script file, in alphabetical order.
function GetLoadScript()
	return {
		"lua/ServerCall",
		"lua/UISkillPosition",
	}
end

function Init()
end

-- The fixed frame (LuaScriptMgr takes it before the game scripts load and calls it with the fixed
-- time step): the npcs in the world take their commands and models, then the player its active
-- skill, auto fight and path.
function FixedUpdate(deltaTime)
	NpcSet.instance:FixedUpdate()
	if Player.me ~= nil then
		Player.me:FixedUpdate()
	end
end

-- UIManager asks, as each window opens, for the script table that a UILuaAgent runs in it: a
-- script file sets UILuaAgentClass[<window>] = "<Table>" for its own window.
UILuaAgentClass = {}

function GetUILuaAgentClass(window)
	return UILuaAgentClass[window]
end
