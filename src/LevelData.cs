/*
 * Turns rows of a level table into LevelInfo records and indexes each one by id and by name, so a
 * level can be found with either key.
 */
using System.Collections.Generic;

public class LevelInfo
{
    public int id;
    public string name;
    public string sceneName;
    public string regionGroup; //暂时无用
    public ELevelType type;
    public string levelObjects;
    public string schedule;     //暂时无用
    public string music;
}
public class LevelData
{
    public static readonly LevelData instance = new LevelData();

    private Dictionary<int, LevelInfo> mDictLevelInfos = new Dictionary<int, LevelInfo>();
    private Dictionary<string, int> mDictNameToID = new Dictionary<string, int>();

	public void LoadLevelInfo(List<string[]> lines)
	{
		//事实上不读第0行
		for (int i = 1; i < lines.Count; i++)
		{
            // Column cursor for the row: 0 id, 1 name, 3 scene, 4 type, 6 objects, 7 schedule, 8
            // music; columns 2 and 5 are skipped.
            int line = 0;
            int id = int.Parse(lines[i][line]); line++;

            LevelInfo info = new LevelInfo();
            info.id = id;
			info.name = lines[i][line]; line++;
            ++line;
            info.sceneName = lines[i][line]; line++;
			string strType = lines[i][line]; line++;
            // Enum.Parse throws if the text is not an ELevelType member name, and that stops the
            // rest of the table from loading.
            info.type = (ELevelType)System.Enum.Parse(typeof(ELevelType), strType);
            ++line;
			info.levelObjects = lines[i][line]; line++;
			info.schedule = lines[i][line]; line++;
			info.music = lines[i][line]; line++;

            // A repeated id or name overwrites the earlier row, so the last row wins in both
            // dictionaries.
            mDictLevelInfos[id] = info;
            mDictNameToID[info.name] = id;
		}
    }
    public LevelInfo GetLevelInfo(string name)
    {
        int id;
        // An unknown name gives null without touching the id dictionary.
        if (!mDictNameToID.TryGetValue(name, out id))
            return null;

        return GetLevelInfo(id); 
    }
    public LevelInfo GetLevelInfo(int id)
    {
        return mDictLevelInfos.GetValue(id);
    }
}
