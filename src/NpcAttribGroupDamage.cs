/// <summary>
/// An NPC's values against one damage type: its base resist and the resist it has now, how much
/// more damage and magic damage of the type it deals, and how much of such damage it takes.
/// </summary>
public class NpcAttribGroupDamage
{
    int mResist;
    int mCurResist;
    int mEnhanceDamage;
    int mEnhanceMagic;
    int mReceivePercent;

    public int GetResist() { return mResist; }
    public int GetCurResist() { return mCurResist; }
    public int GetEnhanceDamage() { return mEnhanceDamage; }
    public int GetEnhanceMagic() { return mEnhanceMagic; }
    public int GetReceivePercent() { return mReceivePercent; }

    public void AddResist(int add) { mResist += add; }
    public void AddCurResist(int add) { mCurResist += add; }
    public void AddEnhanceDamage(int add) { mEnhanceDamage += add; }
    public void AddEnhanceMagic(int add) { mEnhanceMagic += add; }
    public void AddReceivePercent(int add) { mReceivePercent += add; }

    public void SetResist(int value) { mResist = value; }
    public void SetCurResist(int value) { mCurResist = value; }

    /// <summary>
    /// Sets both the damage and the magic damage bonus.
    /// </summary>
    public void SetEnhance(int value)
    {
        mEnhanceDamage = value;
        mEnhanceMagic = value;
    }

    public void MulEnhance(int times)
    {
        mEnhanceDamage *= times;
        mEnhanceMagic *= times;
    }
}
