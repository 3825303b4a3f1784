/*
 * Builds one table of emoticon groups keyed by EmoticonId from two tab files and answers lookups
 * on it. LoadExpressionData appends each expression row to its group's list. LoadEmoticonNameData
 * sets the group's id, name and open flag. Either loader creates a missing group, so the two can
 * run in either order. Unknown ids give an empty name or null, and GetAllEmoticonId reports only
 * groups flagged open.
 */
using System.Collections.Generic;

public class ChatExpressionMgr : Singleton<ChatExpressionMgr>
{
    private Dictionary<int, ChatEmoticonData> mEmoticonDatas = new Dictionary<int, ChatEmoticonData>();

    public void LoadExpressionData(byte[] data)
    {
        TabFileEx tabFile = new TabFileEx(data);
        // Row indexes run up to tabFile.rows inclusive and skip rows below 3, while the name
        // loader starts at row 2.
        for (int i = 3; i <= tabFile.rows; i++)
        {
            int emoticonId = tabFile.GetInteger(i, "EmoticonId");
            ChatExpressionData chatData = new ChatExpressionData();
            chatData.mExpId = tabFile.GetInteger(i, "ExpressionId");
            // ExpressionNum is read with 1 passed as its default and FrameCountPerSec with 0.
            chatData.mExpNum = tabFile.GetInteger(i, "ExpressionNum", 1);
            chatData.mExpName = tabFile.GetString(i, "ExpressionName");
            chatData.mFrameCountPerSec = tabFile.GetInteger(i, "FrameCountPerSec", 0);
            ChatEmoticonData parent = null;
            // A group may already exist from the name table or from earlier rows. Rows with a
            // repeated ExpressionId are appended again, and GetExpressionData returns the first
            // one in the list.
            if (!mEmoticonDatas.TryGetValue(emoticonId, out parent))
            {
                parent = new ChatEmoticonData();
                mEmoticonDatas[emoticonId] = parent;
            }
            if (parent.mExpressionDatas == null)
            {
                parent.mExpressionDatas = new List<ChatExpressionData>();
            }
            parent.mExpressionDatas.Add(chatData);
        }
    }

    public void LoadEmoticonNameData(byte[] data)
    {
        TabFileEx tabFile = new TabFileEx(data);
        for (int i = 2; i <= tabFile.rows; i++)
        {
            int emoticonId = tabFile.GetInteger(i, "EmoticonId");
            ChatEmoticonData chatData = null;
            // A group created here and never given expression rows keeps a null list, so
            // GetExpressionDatas returns null for it.
            if (!mEmoticonDatas.TryGetValue(emoticonId, out chatData))
            {
                chatData = new ChatEmoticonData();
                mEmoticonDatas[emoticonId] = chatData;
            }
            chatData.mEmoticonId = emoticonId;
            chatData.mEmoticonName = tabFile.GetString(i, "EmoticonName");
            // Only a value above zero counts as open. A later row with the same id overwrites the
            // name and the flag.
            chatData.mIsOpen = (tabFile.GetInteger(i, "IsOpen") > 0);
        }
    }

    public string GetEmoticonName(int emoticonId)
    {
        ChatEmoticonData emoticonData = null;
        if (mEmoticonDatas.TryGetValue(emoticonId, out emoticonData))
        {
            return emoticonData.mEmoticonName;
        }
        return "";
    }

    public List<ChatExpressionData> GetExpressionDatas(int emoticonId)
    {
        ChatEmoticonData emoticonData = null;
        if (mEmoticonDatas.TryGetValue(emoticonId, out emoticonData))
        {
            return emoticonData.mExpressionDatas;
        }
        return null;
    }

    public ChatExpressionData GetExpressionData(int emoticonId, int expressionId)
    {
        ChatEmoticonData emoticonData = null;
        if (mEmoticonDatas.TryGetValue(emoticonId, out emoticonData) && emoticonData.mExpressionDatas != null)
        {
            for (int i = 0; i < emoticonData.mExpressionDatas.Count; i++)
            {
                if (emoticonData.mExpressionDatas[i].mExpId == expressionId)
                {
                    return emoticonData.mExpressionDatas[i];
                }
            }
        }
        return null;
    }

    public List<int> GetAllEmoticonId()
    {
        List<int> ids = new List<int>();
        // Ids come out in dictionary enumeration order, not sorted.
        var iter = mEmoticonDatas.GetEnumerator();
        while (iter.MoveNext())
        {
            if (iter.Current.Value.mIsOpen)
            {
                ids.Add(iter.Current.Key);
            }
        }
        return ids;
    }
    
    public class ChatEmoticonData
    {
        public int mEmoticonId;
        public string mEmoticonName;
        public bool mIsOpen;
        public List<ChatExpressionData> mExpressionDatas;
    }

    public class ChatExpressionData
    {
        public int mExpId;
        public int mExpNum;
        public string mExpName;
        public int mFrameCountPerSec;
    }
}
