-- The money exchange's rates, which UIMoneyExchange and UIExchangeTip read: RateDesc() maps each
-- currency that can be bought (eCurrencyType) to the currencies it is bought with and how much of it
-- one of them buys; GetRateDesc(target) and LeftDesc(target) are the lines the exchange window shows
-- for a target. The server's COrMExchange exchanges at the same rates.
ExchangeCoin = {}

local rates = {
	[3] = { [1] = 100 },	-- 金幣 from 元寶
	[4] = { [3] = 10 },	-- 銀幣 from 金幣
	[2] = { [1] = 1 },	-- 綁元 from 元寶
}

function ExchangeCoin.RateDesc()
	return rates
end

function ExchangeCoin.GetRateDesc(target)
	local lines = {}
	for source, rate in pairs(rates[target] or {}) do
		lines[#lines + 1] = string.format("1%s = %d%s", GameUtils.GetECName(source), rate, GameUtils.GetECName(target))
	end
	return lines
end

function ExchangeCoin.LeftDesc(target)
	local lines = {}
	for source in pairs(rates[target] or {}) do
		lines[#lines + 1] = string.format("%s可兌換成%s", GameUtils.GetECName(source), GameUtils.GetECName(target))
	end
	return lines
end
