/// <summary>
/// A family that bid for a city in the territory war, as the city info's CompetitiveData lists it.
/// </summary>
public class FamilyIdAndName
{
    public uint mFamilyID;
    public string mFamilyName;
}
