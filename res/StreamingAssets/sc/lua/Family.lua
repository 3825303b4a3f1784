-- The family's settings that FamilyHelper reads (the cost of creating a family: 100 金幣,
-- eCurrencyType 3; the positions' names; which position holds which right; the bank bonus's description), and the server's family
-- base data: Family.OnFamilyInfo hands a new version to FamilyManager (through FamilyProxy) and has
-- the family's pages drawn again.
Family = {}

local figures = { "族長", "副族長", "長老", "組長", "成員", "訪客" }
-- The rights (FamilyRights, then FamilyRight's from 16) each position below the leader holds; the leader
-- holds every right but those of being named (20 captain, 21 vice captain, 22 squad leader).
local rights = { [2] = { 1, 2, 3, 7, 8, 9, 10, 11, 13 }, [3] = { 1, 2, 11, 13, 21 }, [4] = { 1, 3, 11, 13, 21 }, [5] = { 1, 11, 13, 21, 22 } }
local version

function Family.GetCreateCost()
	return 100
end

function Family.GetCreateFamilyCostMoneyType()
	return 3
end

function Family.GetFigureDesc(figure)
	return figures[figure] or ""
end

function Family.ChecfendeDexMemberRight(figure, right)
	if figure == 1 then return right < 20 or right > 22 end
	for _, r in ipairs(rights[figure] or {}) do
		if r == right then return true end
	end
	return false
end

function Family.GetInvalidRightDesc(right)
	return "沒有此權限"
end

function Family.OnFamilyInfo(info)
	local seen = info.nFamilyId .. ":" .. info.nDataVersion
	if seen ~= version then
		version = seen
		FamilyProxy.ProcessFamilyBaseInfo(info)
	end
	LuaMessenger.Broadcast("FamilyMsg_RefreshMainPage")
end

function Family.GetBonusDesc()
	return "族長從家族資金中撥出分紅，本週貢獻達到要求的成員各領一份"
end

-- The family mail (UIFamilyEmail): it costs 100 銀幣 (eCurrencyType 4), as the stand-in takes it.
Family.SendFamilyMailyMoneyType = 4
Family.SendFamilyMailMoneyCost = 100

function Family.GetSendMailMoneySprite()
	return "yinbi"
end

function Family.GetSendMailCost()
	return Family.SendFamilyMailMoneyCost
end

-- The answer to the transmit question (FamilyMsg_TransmitPowToMe) goes back through FamilyTransmitPower.
FamilyTransmitPower.Instance:RegisterEvent()
