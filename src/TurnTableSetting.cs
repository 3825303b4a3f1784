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
}
