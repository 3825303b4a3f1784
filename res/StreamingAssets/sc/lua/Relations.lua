-- The role's couple state as the server tells it (Relations.SyncCouple state time): 0 single,
-- 1 engaged, 3 married; the time (unix seconds) the couple began.
Relations = {}

local coupleState, coupleTime = 0, 0

function Relations.SyncCouple(state, time)
	coupleState, coupleTime = state, time
end

function Relations.GetCoupleState()
	return coupleState
end

function Relations.GetCoupleTime()
	return coupleTime
end
