-- Wings and god weapons: WingManager.RequireUpGrade hands the wing's level-up here, and it goes to the
-- server script WingCmd ("UpGradeLevel", autoBuy). The server raises the level (task value 2113/1)
-- and answers with WingManager.Instance.UpGradeResult(result, level, exp).
WAndGW = {}

function WAndGW.WingUpGradeLevel(autoBuy)
	Networking.RemoteProcedureCall.CallServerScriptT("WingCmd", { "UpGradeLevel", autoBuy })
end

-- The god weapon's level-up (GodWeaponManager.RequireUpGrade): the server script GodWeaponCmd, answered
-- with GodWeaponManager.Instance.UpGradeResult(result, level, exp); the level is task value 2113/11.
function WAndGW.GodWeaponUpLevel(autoBuy)
	Networking.RemoteProcedureCall.CallServerScriptT("GodWeaponCmd", { "UpGradeLevel", autoBuy })
end

-- The god equipment's level-up (GodEquipmentManager.C2SGodEquipmentUpGrade): the server script GodRobotCmd,
-- answered with GodEquipmentManager.Instance.S2CGodEquipmentUpGrade(result); the level is task value 2113/13.
function WAndGW.GodRobotUpLevel(autoBuy)
	Networking.RemoteProcedureCall.CallServerScriptT("GodRobotCmd", { "UpGradeLevel", autoBuy })
end

-- The god ride's level-up (GodRideManager.C2SGodRideUpGrade): the server script GodRideCmd, answered
-- with GodRideManager.Instance.S2CGodRideUpGrade(result); the level is task value 2113/33.
function WAndGW.GodRideUpLevel(autoBuy)
	Networking.RemoteProcedureCall.CallServerScriptT("GodRideCmd", { "UpGradeLevel", autoBuy })
end
