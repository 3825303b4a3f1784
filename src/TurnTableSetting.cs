/// <summary>
/// The lucky lottery's conditions and awards, kept as the "luckylotteryconditions" and
/// "luckylotteryawards" tables give them.
/// </summary>
public class TurnTableSetting
{
    TabFileEx mConditions;
    TabFileEx mAwards;

    public void LoadConditionData(byte[] data)
    {
        mConditions = new TabFileEx(data);
    }

    public void LoadAwardData(byte[] data)
    {
        mAwards = new TabFileEx(data);
    }

    /// <summary>
    /// The link ('functionId,param', as OpenFuncLink reads it) of the condition whose task is
    /// taskId; "" when no row has it.
    /// </summary>
    public string GetConditionLink(int taskId)
    {
        if (mConditions == null)
            return "";
        for (int i = 2; i <= mConditions.rows; i++)
        {
            if (mConditions.GetInteger(i, "id") == taskId)
                return mConditions.GetString(i, "Link");
        }
        return "";
    }
}
