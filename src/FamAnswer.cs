/// <summary>
/// A question of the family party quiz (FamilyBoite.SetQuestion): its number, whether answering is
/// open ("0"), the question and its two to four answers.
/// </summary>
public class FamAnswer
{
    public int nIndex;
    public string nState;
    public string Question;
    public int AnswerCount;
    public string Answerone;
    public string Answertwo;
    public string Answerthree;
    public string Answerfour;
}
