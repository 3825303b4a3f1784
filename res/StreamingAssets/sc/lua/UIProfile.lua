-- The profile's names and lists that UIProfileHelper asks for: the places (a province's code is a
-- multiple of 10000, a city is the province's code plus the city's number; 360000 is the default,
-- no place chosen), the star signs (1 the sign from 1.20 on … 12 the one from 12.22 on, 0 unknown)
-- and the years a birthday may take.
UIProfile = {}

local provinces = { [360000] = "未選擇", [110000] = "北部", [120000] = "南部" }
local citys = { [360000] = { [0] = "" }, [110000] = { [1] = "海城", [2] = "山城" }, [120000] = { [1] = "港城" } }
local stars = { [0] = "未知", "水瓶座", "雙魚座", "牡羊座", "金牛座", "雙子座", "巨蟹座", "獅子座", "處女座", "天秤座", "天蠍座", "射手座", "摩羯座" }

function UIProfile.GetStartYear()
	return 1950
end

function UIProfile.GetYearCnt()
	return 71
end

function UIProfile.GetDefaultProvince()
	return 360000
end

function UIProfile.GetDefaultCityByProvince(province)
	local first = 0
	for city in pairs(citys[province] or {}) do
		if first == 0 or city < first then first = city end
	end
	return first
end

function UIProfile.GetAllProvinces()
	local list = {}
	for code in pairs(provinces) do
		list[#list + 1] = code
	end
	return list
end

function UIProfile.GetAllCitysByProvince(province)
	local list = {}
	for city in pairs(citys[province] or {}) do
		list[#list + 1] = city
	end
	return list
end

function UIProfile.GetProvinceName(province)
	return provinces[province] or ""
end

function UIProfile.GetCityName(province, city)
	return (citys[province] or {})[city] or ""
end

function UIProfile.GetStarName(star)
	return stars[star] or stars[0]
end
