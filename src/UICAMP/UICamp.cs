/*
 * A byte-sized impeachment state (None 0, Impeaching 1, ImpeachVoted 2) and two structs of plain
 * public fields for camp position entries and position slots.
 */
using Networking;
using System;
using UnityEngine;

namespace UICAMP
{
    #region Enum ImpeachState

    // 职位弹劾状态
    public enum ImpeachState : byte
    {
        None,
        Impeaching,
        ImpeachVoted,
    };

    #endregion Enum ImpeachState
    #region Struct CampPosItemData

    public struct CampPosItemData
    {
        public UInt32 id;
        public string szPlayerName;
        public string szClanName;
        public int clanFigure;				// 行会敬业度值
        public UInt32 battlePoint;			// 战功
    };

    #endregion Struct CampPosItemData

    #region Struct PositionItemData

    public struct PositionItemData
    {
        /// <summary>
        /// A default PositionItemData has this false, idx and job 0, and szName null.
        /// </summary>
        public bool hasValue;
        public int idx;
        public string szName;
        public int job;
    };

    #endregion Struct PositionItemData
}
