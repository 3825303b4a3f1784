-- The relations' settings that RelationsManager reads: the most friends a role keeps, the favour
-- each favour level needs (lowest level first), and the items a friend can be given, each
-- "genre,detail,particular,level" (the small potion of the item tables).
Relation = {}

function Relation.GetFriendMaxCount()
	return 100
end

function Relation.GetFavorLevelConfig()
	return { 100, 200, 400 }
end

function Relation.GetPresentItems()
	return { "17,1,1,1" }
end
