using UnityEngine;

/// <summary>
/// Keeps the walk grid (GridMap) of the scene being played. When a level starts loading, the
/// scene's grid map is loaded from bundle "gridmap/&lt;scene&gt;" (asset named after the scene);
/// until it is there, and on scenes without one, GetCurrGridMap gives null. "Key_GridMapLoaded"
/// tells when it has come.
/// </summary>
public class GridMapMgr : ResourceManager<TextAsset, GridMapMgr>
{
    GridMap mCurrGridMap;
    string mCurrSceneName;

    public GridMap GetCurrGridMap()
    {
        return mCurrGridMap;
    }

    protected override void OnStart()
    {
        base.OnStart();
        GameMessage<MSG_LevelLoad>.msgHandlers += OnLevelLoad;
    }

    void OnLevelLoad(MSG_LevelLoad msg)
    {
        if (msg.operaType != MSG_LevelLoad.OperaType.Begin || string.IsNullOrEmpty(msg.levelName))
            return;
        string sceneName = msg.levelName.ToLower();
        if (sceneName == mCurrSceneName)
            return;
        mCurrSceneName = sceneName;
        mCurrGridMap = null;
        Load("gridmap/" + sceneName, sceneName, OnGridMapLoaded, sceneName);
    }

    void OnGridMapLoaded(Object obj, string abName, string resName, object arg)
    {
        TextAsset asset = obj as TextAsset;
        // a late answer for a scene already left is dropped
        if (asset == null || (string)arg != mCurrSceneName)
            return;
        mCurrGridMap = GridMapAsset.GetGridMap(asset);
        mCurrGridMap.sceneName = mCurrSceneName;
        // LevelManager places the map's transfer points on the grid then
        Messenger.Broadcast("Key_GridMapLoaded");
    }
}
