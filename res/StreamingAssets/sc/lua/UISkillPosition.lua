-- The skill quick-bar screen's script table: the skills it does not list, ids joined by ',' (none).
UISkillPosition = {}

function UISkillPosition.GetNotShowIds()
	return ""
end
