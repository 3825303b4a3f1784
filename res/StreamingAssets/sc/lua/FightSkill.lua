-- FightSkill: the text of a magic attribute that the C# asks for (UIHelper.GetMagicDesc and the
-- equipment tips): GetMagicDesc(name, values) is the attribute's description with its first value,
-- for the attributes the stand-in's items and the pet tables carry; an attribute with no description is "".
FightSkill = {}

FightSkill.tbMagicDesc = {
	addseriesdamage_v = "傷害 +%d",
	adddefense_v = "防禦 +%d",
	armordefense_v = "護甲 +%d",
	attackratingenhance_v = "命中 +%d",
	lifemax_v = "生命上限 +%d",
	staminamax_v = "體力上限 +%d",
}

function FightSkill.GetMagicDesc(szName, tbValue)
	local szDesc = FightSkill.tbMagicDesc[szName]
	if szDesc == nil then
		return ""
	end
	return string.format(szDesc, tbValue[1] or 0)
end
