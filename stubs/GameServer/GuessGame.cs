// Stands in for the game server's guess game (its server side is a script): the script call
// GuessGameCmd ("ShowGameInfo"; "BeginGuess"; "Guess", question number, option, both from 1) is
// answered through GuessGameManager.Instance's S2CGameGuessInfo, S2CBeginGuess and S2CAnswer. The
// game runs all day (state 2). A role's round is its own copy of guessgame_question.txt's questions
// 1-3 (their right options below), begun once a day; a guess out of turn is dropped. A right answer
// gives 100 money, kept as task value (4459, 1), the Lua GuessGame's TaskId_CurrencyAward. The rank
// is the place of the role's right answers among the roles that began (fewer seconds first on a tie).
// "OpenBox", box (from 1) opens a box of the Lua GuessGame's AWARD_BOX (1 and 3 right answers) once the
// role's round has them: task value (4459, 10 + box) set to 1 and the box's award, box n n Small Potions,
// answered with S2CGetBoxAward (box, 0; -1 opened already; -2 too few right; -4 the bag full). "ShowRankList" is answered
// with S2CGetRankList, the roles that began in rank order, each {name, right answers, seconds taken}.
// "RecoverWrong": once the round is over, its wrong answers' exp (10 each, AwardExp) for 10 金幣 (the role's money) each
// (the game info's nExpCanRecover, nExpRecoverCurrencyType 3, nExpRecoverCurrency), once: task value (4459, 3) and the
// round's nRecoverWrong (the time); the game info follows. A round has no time limit here, so none misses a question:
// "RecoverMiss" is refused with a system line.
using System;
using System.Collections.Generic;

partial class World
{
    public readonly Dictionary<string, int> GuessRight = new Dictionary<string, int>();
    public readonly Dictionary<string, int> GuessTime = new Dictionary<string, int>();
}

partial class Role
{
    public DateTime GuessDay;
    public int GuessAnswered, GuessRight, GuessTime;
    public readonly HashSet<int> GuessBoxes = new HashSet<int>();
    public long GuessBegin, GuessRecovered;
}

partial class Game
{
    const int GuessGroup = 4459, GuessMoneyTask = 1, GuessMoney = 100, GuessRecoverTask = 3, GuessRecoverCost = 10, GuessRecoverExp = 10;
    static readonly int[] GuessRightOption = { 3, 2, 3 }, GuessBoxRight = { 1, 3 };

    [Script("GuessGameCmd")]
    void GuessGameCmd(object[] args)
    {
        lock (mWorld.Lock)
        {
            bool begun = mRole.GuessDay == DateTime.Today;
            switch (args[0] as string)
            {
                case "ShowGameInfo":
                    GuessGameInfo(begun);
                    break;
                case "RecoverWrong":
                    // The wrong answers' exp, once a round is over, for GuessRecoverCost of the role's money (金幣) each.
                    int wrong = mRole.GuessAnswered - mRole.GuessRight;
                    if (!begun || mRole.GuessAnswered < GuessRightOption.Length || wrong == 0 || mRole.GuessRecovered > 0 || !ChangeMoney(-wrong * GuessRecoverCost))
                    {
                        SystemNotice("無法補回");
                        break;
                    }
                    AwardExp(wrong * GuessRecoverExp);
                    mRole.GuessRecovered = Unix(DateTime.Now);
                    SendTaskValue(GuessGroup, GuessRecoverTask, wrong * GuessRecoverExp);
                    GuessGameInfo(begun);
                    break;
                case "RecoverMiss":
                    // A round has no time limit here: no question is missed, so there is nothing to recover.
                    SystemNotice("沒有未答的題目");
                    break;
                case "BeginGuess":
                    if (!begun)
                    {
                        mRole.GuessDay = DateTime.Today;
                        mRole.GuessAnswered = mRole.GuessRight = mRole.GuessTime = 0;
                        mRole.GuessBegin = Unix(DateTime.Now);
                        mRole.GuessBoxes.Clear();
                        mRole.GuessRecovered = 0;
                        mWorld.GuessRight[mRole.Name] = 0;
                        mWorld.GuessTime[mRole.Name] = 0;
                    }
                    SendScript("GuessGameManager.Instance.S2CBeginGuess", begun ? -2.0 : 0.0, GuessRound());
                    break;
                case "Guess":
                    int question = Convert.ToInt32(args[1]), option = Convert.ToInt32(args[2]);
                    if (!begun || question != mRole.GuessAnswered + 1 || question > GuessRightOption.Length)
                        break;
                    int right = GuessRightOption[question - 1];
                    if (option == right)
                    {
                        mRole.GuessRight++;
                        mWorld.GuessRight[mRole.Name] = mRole.GuessRight;
                        ChangeMoney(GuessMoney);
                        SendTaskValue(GuessGroup, GuessMoneyTask, mRole.GuessRight * GuessMoney);
                    }
                    mRole.GuessAnswered = question;
                    mRole.GuessTime = (int)(Unix(DateTime.Now) - mRole.GuessBegin);
                    mWorld.GuessTime[mRole.Name] = mRole.GuessTime;
                    SendScript("GuessGameManager.Instance.S2CAnswer", (double)question, (double)option, (double)right,
                        question < GuessRightOption.Length ? 1.0 : 0.0, (double)GuessRank(), GuessRound());
                    break;
                case "OpenBox":
                    int box = Convert.ToInt32(args[1]), result = 0;
                    if (box < 1 || box > GuessBoxRight.Length || !begun || mRole.GuessRight < GuessBoxRight[box - 1])
                        result = -2;
                    else if (mRole.GuessBoxes.Contains(box))
                        result = -1;
                    else if (!GiveItem(17, 1, 1, 1, box))
                        result = -4;
                    if (result == 0)
                    {
                        mRole.GuessBoxes.Add(box);
                        SendTaskValue(GuessGroup, 10 + box, 1);
                    }
                    SendScript("GuessGameManager.Instance.S2CGetBoxAward", (double)box, (double)result);
                    break;
                case "ShowRankList":
                    var rows = new List<object>();
                    foreach (string name in GuessRanked())
                        rows.Add(new List<object> { name, (double)mWorld.GuessRight[name], (double)mWorld.GuessTime[name] });
                    SendScript("GuessGameManager.Instance.S2CGetRankList", rows);
                    break;
            }
        }
    }

    /// <summary>The game's state, the role's round once begun, and what its wrong answers' exp costs to recover (currency 3, 金幣).</summary>
    void GuessGameInfo(bool begun)
    {
        int wrong = begun && mRole.GuessAnswered == GuessRightOption.Length ? mRole.GuessAnswered - mRole.GuessRight : 0;
        var info = new Dictionary<string, object> { { "nState", 2.0 }, { "nBeginTime", (double)Unix(DateTime.Today) },
            { "nEndTime", (double)Unix(DateTime.Today.AddDays(1)) }, { "nRank", (double)GuessRank() },
            { "nExpCanRecover", (double)(wrong * GuessRecoverExp) }, { "nExpRecoverCurrencyType", 3.0 }, { "nExpRecoverCurrency", (double)(wrong * GuessRecoverCost) } };
        if (begun)
            info["tbPlayerRoundData"] = GuessRound();
        SendScript("GuessGameManager.Instance.S2CGameGuessInfo", info);
    }

    static long Unix(DateTime time) { return new DateTimeOffset(time).ToUnixTimeSeconds(); }

    // 0 (not ranked) until the role begins.
    int GuessRank() { return GuessRanked().IndexOf(mRole.Name) + 1; }

    // The roles that began: most right answers first, then fewest seconds taken.
    List<string> GuessRanked()
    {
        var names = new List<string>(mWorld.GuessRight.Keys);
        names.Sort((a, b) => mWorld.GuessRight[a] != mWorld.GuessRight[b] ? mWorld.GuessRight[b] - mWorld.GuessRight[a] : mWorld.GuessTime[a] - mWorld.GuessTime[b]);
        return names;
    }

    Dictionary<string, object> GuessRound()
    {
        var questions = new List<object>();
        for (int i = 1; i <= GuessRightOption.Length; i++)
            questions.Add((double)i);
        return new Dictionary<string, object> { { "tbQuestions", questions }, { "nCorrectCount", (double)mRole.GuessRight },
            { "nBeginTime", (double)mRole.GuessBegin }, { "nTimeTaken", (double)mRole.GuessTime }, { "nIndex", (double)mRole.GuessAnswered }, { "nRecoverWrong", (double)mRole.GuessRecovered } };
    }
}
