-- The gold and silver tower's single draw (GoldSilverTowerCmd "ApplyRoll", 1): the server answers
-- GoldSilverTower.OnRoll with the prize id drawn, which UIGoldAndSilverTower's spin stops on
-- ("Key_ApplyAwardId"); the window then asks for the award ("ApplyAward").
GoldSilverTower = {}

function GoldSilverTower.OnRoll(ids)
	Messenger_uint.Broadcast("Key_ApplyAwardId", ids[1])
end
