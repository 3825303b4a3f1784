/*
 * Holds erase-picture entries parsed from tab-separated table bytes, keyed by id, as a singleton;
 * LoadConfig must run before GetErasePictureConfig can return anything.
 */
using System.Collections.Generic;
using UnityEngine;

public class ErasePictureSetting : Singleton<ErasePictureSetting>
{
    Dictionary<int, ErasePictureData> configs_ = new Dictionary<int, ErasePictureData>();

    public ErasePictureData GetErasePictureConfig(int key)
    {
        // Returns null for an unknown id, so callers must check the result before using it.
        if (configs_.ContainsKey(key)) return configs_[key];
        return null;
    }

    public void LoadConfig(byte[] tabData)
    {
        TabFileEx tab = new TabFileEx(tabData);
        // Reading starts at row 3 and runs through tab.rows inclusive; rows before 3 are never
        // turned into entries.
        for (int i = 3; i <= tab.rows; i++)
        {
            ErasePictureData config = new ErasePictureData();
            config.id = tab.GetInteger(i, "Id");
            config.eraseAbName = tab.GetString(i, "EraseAbName");
            config.eraseResName = tab.GetString(i, "EraseResName");
            config.textureAbName = tab.GetString(i, "TextureAbName");
            config.textureResName = tab.GetString(i, "TextureResName");
            config.effectAbName = tab.GetString(i, "EffectAbName");
            config.effectResName = tab.GetString(i, "EffectResName");
            // Flags are stored as integers and only 1 means true; a missing cell defaults to 0,
            // which gives false.
            config.waitForClick = tab.GetInteger(i, "PlayEffectWaitForClick", 0) == 1;
            config.hideTextureWhenPlayEffect = tab.GetInteger(i, "HideTextureWhenPlayEffect", 0) == 1;

            // When an id repeats, the first row wins and later rows with that id are dropped.
            if (!configs_.ContainsKey(config.id))
                configs_.Add(config.id, config);
        }
    }


}

public class ErasePictureData
{
    public int id;
    public string eraseAbName;
    public string eraseResName;
    public string textureAbName;
    public string textureResName;
    public string effectAbName;
    public string effectResName;
    public bool waitForClick; //点击界面才开始播放特效
    public bool hideTextureWhenPlayEffect; //播特效时是否隐藏图片
}
