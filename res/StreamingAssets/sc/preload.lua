-- The client's scripts (the sc bundle): LuaScriptBehaviour runs this file first, then the files that
-- Get3rdScript and GetLoadScript name (lua/<Table>.lua beside it, one file a script table), then Init.

function Get3rdScript()
	return {}
end

-- One line a script file, in alphabetical order.
function GetLoadScript()
	return {
		"lua/ServerCall",
	}
end

function Init()
end
