namespace FendeDex
{
    /// <summary>
    /// One receiver choice of the family mail window.
    /// </summary>
    public class FamilyEmailData
    {
        public int id;
        public FamilyMailType eType;
        public string strName;
    }
}
