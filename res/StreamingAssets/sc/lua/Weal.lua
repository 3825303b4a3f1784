-- The welfare screen and the server's weals. WealManager keeps the weals that the server sends
-- (WealManager.OnWealData: rows {weal id, type, client index, name, begin time, award id, end time,
-- flag}, flag 1 while the award waits), which C# reads by type and client index through
-- GetWealData (UIHelper's Get*, UIMain.activeSubAct). UIWeal has no C# class: its view carries a
-- UILuaAgent whose className is "uiWeal". It shows the weal that SetInitWeal chose (else the first)
-- and asks the server for its award (WealCmd "ApplyReward", weal id); a taken award is refused.
-- nextBtn shows the next weal. A weal of type 2 shows its panel (gameobjs: the daily recharge for
-- client index 11, the fund for 8, 9 and 10), told its index by GrandceremonySettings.SendMessage.
WealManager = { weals = {} }

function WealManager.GetWealData(nType, nClientIndex)
	for _, w in pairs(WealManager.weals) do
		if w[2] == nType and w[3] == nClientIndex then return w end
	end
end

function WealManager.OnWealData(rows)
	for _, w in pairs(rows) do WealManager.weals[w[1]] = w end
	if uiWeal.labels then uiWeal.Refresh() end
end

uiWeal = {}

function uiWeal.SetInitWeal(id)
	uiWeal.wealId = id
end

-- The agent, then its labels: the weal's name and its state.
function uiWeal.Init(param)
	uiWeal.agent, uiWeal.labels = param[0], param[3]
	uiWeal.panels = { [11] = param[1][1], [8] = param[1][2], [9] = param[1][2], [10] = param[1][2] }
end

function uiWeal.OpenWindow()
	Networking.RemoteProcedureCall.CallServerScriptT("WealCmd", { "ApplyWealList" })
	uiWeal.Refresh()
end

function uiWeal.Dispose()
	uiWeal.agent, uiWeal.labels = nil, nil
end

function uiWeal.Current()
	local w = WealManager.weals[uiWeal.wealId]
	if w then return w end
	for id, x in pairs(WealManager.weals) do
		if not w or id < w[1] then w = x end
	end
	return w
end

function uiWeal.Refresh()
	local w = uiWeal.Current()
	uiWeal.labels[1].text = w and w[4] or ""
	uiWeal.labels[2].text = w and (w[8] > 0 and "可領取" or "已領取") or ""
	local panel = w and w[2] == 2 and uiWeal.panels[w[3]]
	for _, p in pairs(uiWeal.panels) do
		if p ~= panel then p:SetActive(false) end
	end
	if panel then
		panel:SetActive(true)
		GrandceremonySettings.Instance:SendMessage(panel, w[3])
	end
end

function uiWeal.OnClickEvent(obj)
	if obj.name == "getBtn" then
		local w = uiWeal.Current()
		if w and w[8] > 0 then
			Networking.RemoteProcedureCall.CallServerScriptT("WealCmd", { "ApplyReward", w[1] })
		else
			UIManager.Instance:PushScreenTip("今日已領取")
		end
	elseif obj.name == "nextBtn" then
		local w, next = uiWeal.Current(), nil
		for id, x in pairs(WealManager.weals) do
			if id > w[1] and (not next or id < next) then next = id end
		end
		uiWeal.wealId = next
		uiWeal.Refresh()
	elseif obj.name == "closeBtn" then
		uiWeal.agent:Close()
	end
end
