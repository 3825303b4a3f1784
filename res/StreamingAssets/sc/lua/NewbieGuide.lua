-- The newbie guide's script members that NewbieGuideManager and UINewbieGuide ask. The
-- guides' own rows (newbieGuide.txt) carry everything they need, so the scripts add nothing: a guide
-- that hands its check to the script may start, and no step gets a value, a wait or a circle place
-- of the script's own. WaitUIEventOver is left out: a step without text is held while it gives any
-- value, and a function the scripts lack gives none.
NewbieGuide = {}

-- Whether a guide whose row asks the script (its UseLua column) may start on its event.
function NewbieGuide.CanTrigger(info, data)
	return true
end

-- The value a step sends its receiver in place of the step's button (none: the button stands).
function NewbieGuide.GetMessageValue(info, index)
end

-- The circle's place for a step, as two numbers (none: the step's own path and place stand).
function NewbieGuide.UpdateGuideInfo(info, index)
end
