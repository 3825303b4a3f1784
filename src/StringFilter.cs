using System.Collections.Generic;

/// <summary>
/// Words a name or a text the player writes may not hold, from the "chatfilter" table (every
/// cell is a word).
/// </summary>
public static class StringFilter
{
    static List<string> mWords = new List<string>();

    public static void Load(List<string[]> lines)
    {
        mWords.Clear();
        for (int i = 0; i < lines.Count; ++i)
        {
            foreach (string cell in lines[i])
            {
                string word = cell.Trim();
                if (!string.IsNullOrEmpty(word))
                {
                    mWords.Add(word);
                }
            }
        }
    }

    /// <summary>
    /// True when the text holds a filtered word.
    /// </summary>
    public static bool StringInFilter(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return false;
        }
        for (int i = 0; i < mWords.Count; ++i)
        {
            if (text.Contains(mWords[i]))
            {
                return true;
            }
        }
        return false;
    }
}
