/// <summary>
/// Opens and closes the cut scene narrator panel (UINarrator). There is one panel: opening it
/// with the second narration replaces the first, and Close closes either.
/// </summary>
public class UINarratorData : UIData
{
    const string UIName = "UINarrator";

    public Narratir[] mNarratirs;
    public NarratirTwo[] mNarratirsTwo;

    public UINarratorData(Narratir[] narratirs, NarratirTwo[] narratirsTwo)
    {
        mNarratirs = narratirs;
        mNarratirsTwo = narratirsTwo;
    }

    public static void Open(Narratir[] narratirs)
    {
        Close();
        UIManager.Instance.OpenUI(UIName, new UINarratorData(narratirs, null));
    }

    public static void Open(NarratirTwo[] narratirsTwo)
    {
        Close();
        UIManager.Instance.OpenUI(UIName, new UINarratorData(null, narratirsTwo));
    }

    public static void Close()
    {
        UIBase ui = UIManager.Instance.GetUIByName(UIName);
        if (ui)
        {
            ui.Close();
        }
    }
}
