using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One map of the map list table (MapManager.LoadMapList, by template id): names, type, resources,
/// born point, mini map placement, music, enter and exit animations, cut scene triggers and the
/// task types its trace shows.
/// </summary>
public class MapSettingInfo
{
    public string name;
    public int mMapLevel;
    public string infoFileName;
    public string resName;
    public string mapType;
    public MapType eMapType;
    public bool isDungeon;
    public int worldMapBg;
    public string lightPath;
    public int bornX;
    public int bornY;
    public int offsetX;
    public int offsetY;
    public Vector3 mapOffset;
    public float mapSizeX;
    public float mapSizeY;
    public int cameraRotation;
    public string miniMapRes;
    public string[] BgmList;
    public int enterAniId;
    public int enterAniCount;
    public int sameMapAniId;
    public int sameMapAniCount;
    public int exitAniId;
    public int exitAniCount;
    public MapTriggerInfo[] mCutScenes;
    public Vector3 shadowDirection;
    public int[] showTaskTypes;
    public bool forbidChangePK;
    public List<int> layerInfo;     // 隐藏的层

    /// <summary>
    /// The track last picked by bgm; empty until one is picked.
    /// </summary>
    public string curBgm = "";

    /// <summary>
    /// Picks one of the map's tracks (BgmList) at random and keeps it in curBgm; empty when the map
    /// has none.
    /// </summary>
    public string bgm
    {
        get
        {
            curBgm = BgmList == null || BgmList.Length == 0 ? "" : BgmList[Random.Range(0, BgmList.Length)];
            return curBgm;
        }
    }
}
