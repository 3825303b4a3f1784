using System.Collections;
using System.Collections.Generic;
using LuaInterface;

/// <summary>
/// The map's lines as the server lists them for the line switch (UIChangeline): the script hands
/// over a table of line number to line status, kept here by line number before Key_BranchData is
/// broadcast.
/// </summary>
public class ChangeInfo
{
    public static Dictionary<int, DataChange> DataChangeTab = new Dictionary<int, DataChange>();

    public static void ChangeInfoList(object obj)
    {
        DataChangeTab.Clear();
        LuaTable table = obj as LuaTable;
        if (table != null)
        {
            foreach (DictionaryEntry d in table)
            {
                DataChange data = new DataChange();
                data.ChangeNum = (int)(double)d.Key;
                data.ChangeStatu = (int)(double)d.Value;
                DataChangeTab[data.ChangeNum] = data;
            }
        }
        Messenger.Broadcast("Key_BranchData");
    }
}
