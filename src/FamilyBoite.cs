using LuaInterface;

/// <summary>
/// The family party (tavern) as the Lua side reports it: each call turns what Lua sends into the
/// message UIFamilyParty listens for.
/// </summary>
public class FamilyBoite
{
    public static FamilyBoite Instance = new FamilyBoite();

    public void SetBaseInfo(int nLeftTime, int nDrinkNum, int nJoinNum, int nJiuLouLv, int nlx, int nMoney, int nExpRate, int nRightNum, int nDiceState)
    {
        FamActivityData info = new FamActivityData();
        info.nLeftTime = nLeftTime;
        info.nDrinkNum = nDrinkNum;
        info.nJoinNum = nJoinNum;
        info.nJiuLouLv = nJiuLouLv;
        info.nlx = nlx;
        info.nMoney = nMoney;
        info.nExpRate = nExpRate;
        info.nRightNum = nRightNum;
        info.nDiceState = nDiceState;
        Messenger<FamActivityData>.Broadcast("Key_UIFamilyBoite", info);
    }

    /// <summary>answers holds the answers at 1 to 4.</summary>
    public void SetQuestion(LuaTable answers, int nIndex, int nState, string question)
    {
        FamAnswer info = new FamAnswer();
        info.nIndex = nIndex;
        info.nState = nState.ToString();
        info.Question = question;
        info.AnswerCount = answers != null ? answers.Count : 0;
        info.Answerone = AnswerAt(answers, 1);
        info.Answertwo = AnswerAt(answers, 2);
        info.Answerthree = AnswerAt(answers, 3);
        info.Answerfour = AnswerAt(answers, 4);
        Messenger<FamAnswer>.Broadcast("Key_UIFamilyAnswe", info);
    }

    static string AnswerAt(LuaTable answers, int index)
    {
        object answer = answers != null ? answers[index] : null;
        return answer != null ? answer.ToString() : "";
    }

    /// <summary>Result of the player's answer: 1 right, otherwise wrong.</summary>
    public void SetOnGuess(int result)
    {
        Messenger<int>.Broadcast("Key_Drink", result);
    }

    public void SetOnDice(int one, int two, int three)
    {
        DiceNum info = new DiceNum();
        info.DataOne = one;
        info.Datatwo = two;
        info.Datathree = three;
        Messenger<DiceNum>.Broadcast("Key_OnDicer", info);
    }

    /// <summary>The player may roll now.</summary>
    public void SetDice()
    {
        Messenger.Broadcast("Key_UIFamilyDice");
    }

    /// <summary>Reads playernum, rate and rightnum where the table has them.</summary>
    public void SetParamChange(LuaTable param)
    {
        ParamChangeFam info = new ParamChangeFam();
        info.playernum = ValueOf(param, "playernum");
        info.rate = ValueOf(param, "rate");
        info.rightnum = ValueOf(param, "rightnum");
        Messenger<ParamChangeFam>.Broadcast("Key_ParamChange", info);
    }

    static string ValueOf(LuaTable param, string key)
    {
        object value = param != null ? param[key] : null;
        return value != null ? System.Convert.ToInt32(value).ToString() : null;
    }

    /// <summary>The number of paid additions changed.</summary>
    public void SetDrinkNum(int num)
    {
        ParamChangeFam info = new ParamChangeFam();
        info.rate = num.ToString();
        Messenger<ParamChangeFam>.Broadcast("Key_ParamChange", info);
    }

    /// <summary>The party opens in nTime seconds.</summary>
    public void SetActiveRem(int nTime)
    {
        Messenger<int>.Broadcast("Key_UIFamilyActiveRemind", nTime);
    }
}
