/// <summary>
/// The three dice of a family party roll (FamilyBoite.SetOnDice), each 1 to 6.
/// </summary>
public class DiceNum
{
    public int DataOne;
    public int Datatwo;
    public int Datathree;
}
