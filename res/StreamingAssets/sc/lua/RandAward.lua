-- Treasure hunting's draw types, which TreasureHuntingProxy.GetRandTypeInfo reads: for each type (1
-- one draw, 2 ten draws, 3 fifty) the task ids (group 4426) of its next free time and of its bought
-- draws, the seconds between its free draws (below 0: none), its cost and its number of draws.
-- GetFreeItem is the item (genre, detail, particular, level) that comes with the draws.
RandAward = {}

local types = {
	[1] = { nNextFreeTimeTaskId = 11, nBuyCountTaskId = 21, nFreeTime = 86400, nCost = 10, nCount = 1 },
	[2] = { nNextFreeTimeTaskId = 12, nBuyCountTaskId = 22, nFreeTime = -1, nCost = 90, nCount = 10 },
	[3] = { nNextFreeTimeTaskId = 13, nBuyCountTaskId = 23, nFreeTime = -1, nCost = 400, nCount = 50 },
}

function RandAward.GetRandType()
	return types
end

function RandAward.GetFreeItem()
	return { 22, 1, 1, 1 }
end
