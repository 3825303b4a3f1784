/*
 * Serves profile location, birth-year and star-sign data by calling functions in the Lua
 * "UIProfile" table, and caches the results in static fields. Province and city names share one
 * code-keyed dictionary, which only Reload clears. Province and city lists are fetched once per
 * key, converted from Lua numbers and sorted. Scalar defaults use -1 or 0 to mean "not fetched
 * yet". ParseCityCode splits a city code into a province part and a remainder, and GetCityName
 * adds the two back together to form its cache key. ParseStarIndex is computed in C# alone from
 * the _star table.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using LuaInterface;

namespace UIProfiles
{
    public static class UIProfileHelper
    {
        static Dictionary<uint, string> _mAllNames = new Dictionary<uint, string>();
        static uint _defaultProvinceCode = 0;
        static uint _defaultCityCode = 0;
        static uint _defaultCityProvince = 0;
        static Dictionary<uint, uint[]> _citysInProvince = new Dictionary<uint, uint[]>();
        private static uint[] _provinceList;
        static int _startYear = -1;
        static int _yearCnt = -1;
        /// <summary>
        /// Each entry encodes a month and day as month.day. ParseStarIndex builds the same form
        /// from its arguments and compares against these values.
        /// </summary>
        static float[] _star =
        {
            1.20f,
            2.19f,
            3.21f,
            4.20f,
            5.21f,
            6.22f,
            7.23f,
            8.23f,
            9.23f,
            10.24f,
            11.23f,
            12.22f,
        };

        /// <summary>
        /// Only the name cache is cleared. Years, defaults and the province and city lists keep
        /// their cached values.
        /// </summary>
        public static void Reload()
        {
            _mAllNames.Clear();
        }

        public static uint[] ParseCityCode(uint cityCode)
        {
            // Integer division drops the lower four digits. For example, 110105 gives province
            // 110000 and remainder 105.
            uint provinceIndex = (cityCode / 10000) * 10000;
            uint cityIndex = cityCode - provinceIndex;
            return new uint[] { provinceIndex, cityIndex };
        }
        /// <summary>
        /// 获得省名称
        /// </summary>
        public static string GetProvinceName(uint provinceIndex)
        {
            if (!_mAllNames.ContainsKey(provinceIndex))
            {
                _mAllNames[provinceIndex] =
                    LuaScriptMgr.Instance.CallTableFunction<string>("UIProfile", "GetProvinceName", provinceIndex);
            }
            return _mAllNames[provinceIndex];
        }
        /// <summary>
        /// 获取城市的名字
        /// </summary>
        public static string GetCityName(uint provinceIndex, uint cityIndex)
        {
            // The sum rebuilds the full city code, so each city is cached under its original code
            // in the dictionary shared with province names.
            uint getId = provinceIndex + cityIndex;
            if (!_mAllNames.ContainsKey(getId))
            {
                _mAllNames[getId] =
                    LuaScriptMgr.Instance.CallTableFunction<string>("UIProfile", "GetCityName", provinceIndex, cityIndex);
            }
            return _mAllNames[getId];
        }

        public static string GetStarName(uint starIndex)
        {
            // This call is not cached, so every call reaches Lua.
            return LuaScriptMgr.Instance.CallTableFunction<string>("UIProfile", "GetStarName", starIndex);
        }

        /// <summary>
        /// 根据时间获得星座index
        /// </summary>
        /// <returns></returns>
        public static int ParseStarIndex(int month, int day)
        {
            // D2 pads the day, so 1/2 becomes 1.02 and is not confused with 1.20. For example, 3/5
            // gives 3.05; _star[1] (2.19) <= 3.05 < _star[2] (3.21), so the result is 2.
            float curTime = float.Parse(String.Format(CultureInfo.InvariantCulture, "{0}.{1:D2}", month, day), CultureInfo.InvariantCulture);
            for (int i = 0, max = _star.Length - 1; i < max; ++i)
            {
                if (_star[i] <= curTime && _star[i + 1] > curTime)
                {
                    return i + 1;
                }
            }
            //星座必须从1 开始，如果是0表示未知，后台处理会让其随机
            return _star.Length;
        }

        public static int GetStartYear()
        {
            // -1 marks an unfetched value, so a Lua result of -1 is fetched again on every call.
            if (_startYear == -1)
            {
                _startYear = LuaScriptMgr.Instance.CallTableFunction<int>("UIProfile", "GetStartYear");
            }
            return  _startYear;
        }

        public static int GetYearCnt()
        {
            if (_yearCnt == -1)
            {
                _yearCnt = LuaScriptMgr.Instance.CallTableFunction<int>("UIProfile", "GetYearCnt");
            }
            return _yearCnt; ;

        }

        public static uint GetDefaultProvince()
        {
            // 0 marks an unfetched value, so a Lua result of 0 is not cached and is fetched again
            // on every call.
            if (_defaultProvinceCode == 0)
            {
                _defaultProvinceCode =
              
                    LuaScriptMgr.Instance.CallTableFunction<uint>("UIProfile", "GetDefaultProvince");
            }
            return _defaultProvinceCode;
        }

        public static uint GetDefaultCityByProvince(uint provinceId)
        {
            // Only the most recent province's result is cached; a different provinceId is fetched
            // again.
            if (_defaultCityCode == 0 || _defaultCityProvince != provinceId)
            {
                _defaultCityCode =
                    LuaScriptMgr.Instance.CallTableFunction<uint>("UIProfile", "GetDefaultCityByProvince", provinceId);
                _defaultCityProvince = provinceId;
            }
            return _defaultCityCode;
        }

        public static uint[] GetAllProvinces()
        {
            if (_provinceList == null)
            {
                List<uint> cityList = new List<uint>();
                LuaTable tabCity =
                    LuaScriptMgr.Instance.CallTableFunction<LuaTable>("UIProfile", "GetAllProvinces");
                // A null or empty table caches an empty array, which is never fetched again.
                if (tabCity != null && tabCity.Count > 0)
                {
                    for (int i = 1, max = tabCity.Count; i <= max; ++i)
                    {
                        // Lua numbers arrive as double and the table is indexed from 1, so each
                        // value is cast through double to uint.
                        cityList.Add((uint)(double)tabCity[i]);
                    }
                    // Sorting makes the order ascending by code, whatever order Lua returned.
                    cityList.Sort();
                    _provinceList = cityList.ToArray();
                }
                else
                {
                    _provinceList = new uint[0];
                }
            }

            return _provinceList;
        }

        public static uint[] GetAllCitysByProvince(uint provinceId)
        {
            // Results are cached per province; an empty or null table also caches an empty array.
            if (!_citysInProvince.ContainsKey(provinceId))
            {
                LuaTable tabCity =
                    LuaScriptMgr.Instance.CallTableFunction<LuaTable>("UIProfile", "GetAllCitysByProvince", provinceId);
                if (tabCity != null && tabCity.Count > 0)
                {
                    int dataCount = tabCity.Count;
                    List<uint> tabData = new List<uint>();
                    for (int i = 1; i <= dataCount; ++i)
                    {
                        tabData.Add((uint)(double)tabCity[i]);
                    }
                    tabData.Sort();
                    _citysInProvince[provinceId] = tabData.ToArray();

                }
                else
                {
                    _citysInProvince[provinceId] = new uint[0];
                }
            }

            return _citysInProvince[provinceId];
        }


        public static string GetRecommendReason(int index)
        {
            // This call is not cached, so every call reaches Lua.
            return LuaScriptMgr.Instance.CallTableFunction<string>("UIProfile", "GetRecommendReason", index);
        }
    }
}
