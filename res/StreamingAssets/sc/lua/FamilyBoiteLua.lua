-- The family party (UIFamilyParty): each request of the window goes to the server script FamilyBoiteCmd
-- (the request's name, then its values); the server answers with script calls to FamilyBoite.Instance.
FamilyBoiteLua = {}

function FamilyBoiteLua.GetBaseInfo()
	RemoteProcedureCall.CallServerScriptT("FamilyBoiteCmd", { "GetBaseInfo" })
end

function FamilyBoiteLua.DoDrink()
	RemoteProcedureCall.CallServerScriptT("FamilyBoiteCmd", { "DoDrink" })
end

function FamilyBoiteLua.GetCurQuestion()
	RemoteProcedureCall.CallServerScriptT("FamilyBoiteCmd", { "GetCurQuestion" })
end

function FamilyBoiteLua.GuessQuestion(answer)
	RemoteProcedureCall.CallServerScriptT("FamilyBoiteCmd", { "GuessQuestion", answer })
end

function FamilyBoiteLua.DoDice()
	RemoteProcedureCall.CallServerScriptT("FamilyBoiteCmd", { "DoDice" })
end
