/// <summary>
/// A line typed into chat, kept so it can be picked again: the text as shown and the links
/// (items, positions…) inserted into it.
/// </summary>
public class ChatInputHistory
{
    public string mDisplayStr;
    public ChatInputLinkInfo[] mData;

    /// <summary>
    /// Same text with the same links (type and arguments) in the same order.
    /// </summary>
    public static bool IsSameHistoryInput(ChatInputHistory a, ChatInputHistory b)
    {
        if (a.mDisplayStr != b.mDisplayStr)
            return false;
        int countA = a.mData == null ? 0 : a.mData.Length;
        int countB = b.mData == null ? 0 : b.mData.Length;
        if (countA != countB)
            return false;
        for (int i = 0; i < countA; i++)
        {
            ChatInputLinkInfo la = a.mData[i];
            ChatInputLinkInfo lb = b.mData[i];
            if (la == lb)
                continue;
            if (la == null || lb == null || la.linkType != lb.linkType)
                return false;
            int argsA = la.data == null ? 0 : la.data.Length;
            int argsB = lb.data == null ? 0 : lb.data.Length;
            if (argsA != argsB)
                return false;
            for (int j = 0; j < argsA; j++)
            {
                if (!object.Equals(la.data[j], lb.data[j]))
                    return false;
            }
        }
        return true;
    }
}
