/// <summary>
/// One stage of a chapter of the level-design challenge (a row of the leveldesign table): its
/// title, recommended level, the levels that may play it, texts, award, background and the
/// sign-up place.
/// </summary>
public class LevelDesignData
{
    public class LevelRange
    {
        public int lv1;
        public int lv2;
    }

    public int nSectionId;
    public int nId;
    public string szSectionName;
    public string szTitle;
    public int TJLevel;
    public LevelRange UseLevel = new LevelRange();
    public string szCaption;
    public string szChatText;
    public string szAward;
    public string szBgSp;
    public string szSignUpPos;
}
