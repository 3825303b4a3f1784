/// <summary>
/// When the client warns the player, from the "FastReminder" table (columns AutoMedicineCount,
/// PetLifePercent; names in row 1, values in row 3): too few auto medicines left, or the
/// fighting pet's life under a share of its base life.
/// </summary>
public class FastReminderMgr : Singleton<FastReminderMgr>
{
    public class FastReminderInfo
    {
        public int mAutoMedinceCount;
        // Share of the pet's base life, 0 to 1.
        public float mPetLifePercent;
    }

    public FastReminderInfo mFastReminderInfo = new FastReminderInfo();

    public void Load(byte[] data)
    {
        TabFileEx file = new TabFileEx(data);
        if (file.rows < 3)
        {
            return;
        }
        mFastReminderInfo.mAutoMedinceCount = file.GetInteger(3, "AutoMedicineCount");
        mFastReminderInfo.mPetLifePercent = file.GetFloat(3, "PetLifePercent", 0f);
    }
}
