-- The family party (UIFamilyParty): each request of the window goes to the server script FamilyBoiteCmd
-- (the request's name, then its values); the server answers with script calls to FamilyBoite.Instance.
FamilyBoiteLua = {}

function FamilyBoiteLua.GetBaseInfo()
	Networking.RemoteProcedureCall.CallServerScriptT("FamilyBoiteCmd", { "GetBaseInfo" })
end

function FamilyBoiteLua.DoDrink()
	Networking.RemoteProcedureCall.CallServerScriptT("FamilyBoiteCmd", { "DoDrink" })
end

function FamilyBoiteLua.GetCurQuestion()
	Networking.RemoteProcedureCall.CallServerScriptT("FamilyBoiteCmd", { "GetCurQuestion" })
end

function FamilyBoiteLua.GuessQuestion(answer)
	Networking.RemoteProcedureCall.CallServerScriptT("FamilyBoiteCmd", { "GuessQuestion", answer })
end

function FamilyBoiteLua.DoDice()
	Networking.RemoteProcedureCall.CallServerScriptT("FamilyBoiteCmd", { "DoDice" })
end
