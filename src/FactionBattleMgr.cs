/*
 * Holds the client-side state of a single-elimination bracket of 2^TotalRounds players and turns
 * each server update into seat pairings for every round. UpdateData reads the round, phase,
 * deadline and ordered player list with win counts from a Lua table. SetSeatData then fills round
 * one and recursively derives every later round from the win counts. Seats live in one array per
 * round, allocated once in the constructor and overwritten in place. GetAllSeatDatas and
 * GetSeatInfo expose them in flattened order, and listeners learn of changes through the
 * Key_UpdateFactionBattleData broadcast.
 */
using UnityEngine;
using System.Collections.Generic;
using LuaTable = LuaInterface.LuaTable;

public class FactionBattleMgr
{
    /// <summary>
    /// The seat arrays are sized from this value once, in the constructor, so it has to keep its
    /// value after Instance is first read.
    /// </summary>
    public static int TotalRounds = 4;//总共4轮

    static FactionBattleMgr _instance;
    public static FactionBattleMgr Instance 
    {
        get
        {
            return _instance ?? (_instance = new FactionBattleMgr());
        }
    }
    public int ArenaCount
    {
        get
        {
            // Seats over all rounds: 8+4+2+1 = 15 when TotalRounds is 4.
            return (1 << TotalRounds) - 1;
        }
    }
    public int TotalPlayerCount
    {
        get
        {
            // Players in round one: 16 when TotalRounds is 4.
            return 1 << TotalRounds;
        }
    }

	/// <summary>
	/// One match. State is 0 while undecided or tied, 1 when the first player has more wins, and 2
	/// when the second does.
	/// </summary>
	public class SeatData
	{
		public string FirstPlayer;
		public string SecondPlayer;
		public int State;
		public SeatData LeftNode;
		public SeatData RightNode;
	}

	public int CurRound { get; private set; }
	public bool IsPreparing { get; private set; }
	/// <summary>
	/// Absolute deadline on the Time.realtimeSinceStartup clock. Readers subtract the current
	/// realtimeSinceStartup to get the seconds left.
	/// </summary>
	public float RemainTime { get; private set; }
    public string DisplayMsg { get; private set; }
    /// <summary>
    /// The local player's win count plus one, i.e. the round they are in. It stays 0 when their
    /// name is not in the list.
    /// </summary>
    public int MyRound { get; private set; }
    public bool IsOver { get; private set; }
    public bool IsOpen { get; private set; }

	/// <summary>
	/// Index r-1 holds round r's seats, 2^(TotalRounds - r) of them.
	/// </summary>
	List<SeatData[]> mAllSeatData;

	public SeatData[] GetAllSeatDatas()
	{
		// Concatenates the rounds in order, so round 1's seats come first and the final comes
		// last. The seat objects themselves are shared, not copied.
		var datas = new List<SeatData>();
		for(var i =0; i < mAllSeatData.Count; ++i)
		{
			datas.AddRange(mAllSeatData[i]);
		}
		return datas.ToArray();
	}

	public SeatData[] GetSeatData(int round)
	{
		// Returns null for rounds outside 1..TotalRounds.
		if(round > 0 && round <= mAllSeatData.Count)
		{
			return mAllSeatData[round - 1];
		}
		return null;
	}

	/// <summary>
	/// Gives the offset and length of a round inside GetAllSeatDatas' flat array. The index is the
	/// sum of the earlier rounds' sizes; with four rounds, round 3 gets index 8+4 = 12 and count 2.
	/// </summary>
	public bool GetSeatInfo(int round, out int index, out int count)
	{
		if(round > 0 && round <= TotalRounds)
		{
			index = 0;
			count = 1 << (TotalRounds - round);
			for(int i = 1 ; i < round; ++i )
			{
				index += 1 << (TotalRounds - i);
			}
			return true;
		}
		
		index = 0;
		count = 0;
		return false;
	}

	private FactionBattleMgr()
    {
		mAllSeatData = new List<SeatData[]>();
		for(var i = 0; i < TotalRounds; ++i)
		{
			var roundData = new SeatData[1 << (TotalRounds - i - 1)];
			for(var j = 0; j < roundData.Length; ++j)
			{
				roundData[j] = new SeatData();
			}
			mAllSeatData.Add(roundData);
		}
    }

    public void UpdateData(LuaTable arenaData)
    {
		CurRound = System.Convert.ToInt32(arenaData["nPeriod"]);
		IsPreparing = System.Convert.ToInt32(arenaData["nPrepare"]) == 1;
		// Storing a deadline rather than a duration lets the countdown keep falling with no
		// further updates.
		RemainTime = System.Convert.ToInt32(arenaData["nRemainTime"]) + Time.realtimeSinceStartup;
		DisplayMsg =(string) arenaData["szBoardMsg"];
		IsOpen = true;
		var players = (LuaTable)arenaData["tbPlayers"];
		// The bracket is rebuilt only when the list has exactly 2^TotalRounds entries. Otherwise
		// the seats keep their previous contents, but the broadcast below still fires.
		if(players.Count == TotalPlayerCount)
		{
			var playerNames = new string[TotalPlayerCount];
			var winCounts = new int[TotalPlayerCount];
            MyRound = 0;
            IsOver = false;
			for(var i = 0; i < players.Count; ++i)
			{
				// Lua tables are 1-based, hence i + 1.
				var player = (LuaTable)players[i + 1];
				playerNames[i] = (string) player["szName"];
				winCounts[i] = System.Convert.ToInt32(player["nWinCount"]);
                if (playerNames[i].Equals(Player.me.GetPlayerName()))
                {
                    MyRound = winCounts[i] + 1;
                }
                if (winCounts[i] >= TotalRounds)//胜利轮数达到总轮数才是结束
                {
                    IsOver = true;
                    IsOpen = false;
                }
            }
            // Round 1 pairs players 0-1, 2-3 and so on in list order.
            SetSeatData(1, playerNames, winCounts);
		}
		else
		{
            Debug.LogErrorFormat("faction battle player count need {0},but now is {1}", TotalPlayerCount, players.Count);
        }

        Messenger.Broadcast(MessengerKeyDefine.Key_UpdateFactionBattleData);
    }

    /// <summary>
    /// Only relays the two damage totals to Key_UpdateFactionBattleDamage listeners; nothing is
    /// stored.
    /// </summary>
    public void UpdateDamageInfo(int self, int other)
    {
        Messenger<int, int>.Broadcast(MessengerKeyDefine.Key_UpdateFactionBattleDamage, self, other);
    }

    /// <summary>
    /// Fills one round from a name list twice as long as its seat count, then recurses with the
    /// winners. Each winner moves to the next round with one win subtracted, the win spent on this
    /// round. A tie carries an empty name with 0 wins. Example: wins [3,1] give State 1, and the
    /// first player enters round 2 with 2 wins. The pre-decrement also changes the caller's array.
    /// </summary>
    void SetSeatData(int round, string[] playerNames, int[] winCount)
    {
        var seats = GetSeatData(round);
        if (seats != null)
        {
            string[] nextnames = null;
            int[] nextwins = null;
            // The last round has no next round, so no arrays are built and the recursion ends.
            if (round < TotalRounds)
            {
                nextnames = new string[1 << (TotalRounds - round)];
                nextwins = new int[nextnames.Length];
            }
            for (int i = 0; i < playerNames.Length; i += 2)
            {
                var seatData = seats[i / 2];
                seatData.FirstPlayer = playerNames[i];
                seatData.SecondPlayer = playerNames[i + 1];
                seatData.State = 0;
                if (winCount[i] > winCount[i + 1])
                {
                    seatData.State = 1;
                }
                else if (winCount[i] < winCount[i + 1])
                {
                    seatData.State = 2;
                }

                if (nextnames != null)
                {
                    if (seatData.State == 1)
                    {
                        nextnames[i / 2] = playerNames[i];
                        nextwins[i / 2] = --winCount[i];
                    }
                    else if (seatData.State == 2)
                    {
                        nextnames[i / 2] = playerNames[i + 1];
                        nextwins[i / 2] = --winCount[i + 1];
                    }
                    else
                    {
                        nextnames[i / 2] = string.Empty;
                        nextwins[i / 2] = 0;
                    }
                }
            }

            if (nextnames != null)
            {
                SetSeatData(round + 1, nextnames, nextwins);
            }
        }
    }
}
