/*
 * Resolves region names, star names and year settings through the UIProfile Lua table. Region
 * names are cached in one shared dictionary, and the year values in fields that hold -1 until
 * first fetched.
 */
using UnityEngine;
using System.Collections.Generic;

namespace UIProfiles
{
	/// <summary>
	/// 地区信息工具类
	/// </summary>
	public static class CPCHelper
	{
		public static void Reload()
		{
			// Only the names are cleared; the cached year values stay.
			_mAllNames.Clear();
		}

		public static uint[] ParseCityCode(uint cityCode)
		{
			// Splits a code by decimal position; for example, 110105 gives 110000, 100 and 5.
			uint provinceId = cityCode / 10000 * 10000;
			uint cityId = (cityCode - provinceId) / 100 * 100;
			uint countryId = cityCode - provinceId - cityId;
			return new uint[] { provinceId, cityId, countryId };
		}
		
		public static string GetProvinceName(uint provinceIndex)
		{

			if (!_mAllNames.ContainsKey(provinceIndex))
			{
				_mAllNames[provinceIndex] = LuaScriptMgr.Instance.CallTableFunction<string>("UIProfile", "GetProvinceName", provinceIndex);
			}
			return _mAllNames[provinceIndex];
		}
		
		public static string GetCityName(uint provinceIndex, uint cityIndex)
		{
			// City and country names share the dictionary with provinces, keyed by the sum of the
			// passed parts; for example, 110000 + 100 = 110100.
			uint key = provinceIndex + cityIndex;
			if (!_mAllNames.ContainsKey(key))
			{
				_mAllNames[key] = LuaScriptMgr.Instance.CallTableFunction<string>("UIProfile", "GetCityName",provinceIndex, cityIndex);
			}
			return _mAllNames[key];
		}
		
		public static string GetCountryName(uint provinceIndex, uint cityIndex, uint countryIndex)
		{
			uint key = provinceIndex + cityIndex + countryIndex;
			if (!_mAllNames.ContainsKey(key))
			{
				_mAllNames[key] = LuaScriptMgr.Instance.CallTableFunction<string>("UIProfile", "GetCityName",provinceIndex, cityIndex, countryIndex);
			}
			return _mAllNames[key];
		}

		public static string GetStarName(uint starIndex)
		{
			// Star names are fetched on every call and not cached.
			return LuaScriptMgr.Instance.CallTableFunction<string>("UIProfile", "GetStarName", starIndex);
		}

		public static int GetStartYear()
		{
			// -1 marks the value as not yet fetched.
			if(_startYear == -1)
				_startYear = LuaScriptMgr.Instance.CallTableFunction<int>("UIProfile", "GetStartYear");
			return _startYear;
		}

		public static int GetYearCnt()
		{
			if(_yearCnt == -1)
				_yearCnt = LuaScriptMgr.Instance.CallTableFunction<int>("UIProfile", "GetYearCnt");
			return _yearCnt;
		}

		private static Dictionary<uint, string> _mAllNames = new Dictionary<uint, string>();
		private static int _startYear = -1;
		private static int _yearCnt = -1;
	}
}
