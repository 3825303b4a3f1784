/*
 * Routes UISprite requests to runtime atlases, loading each icon texture once and placing it in a
 * DynAtlasInfo. SetUISprite strips the path from the name. It then reuses a known name, restores a
 * cached cell, or loads the texture from Resources, the editor resource manager or the icon
 * bundle. ResourceCallback picks or creates an atlas and fills it, and setDynAtlas binds every
 * waiting sprite to that atlas. mSpriteInfos holds, per name, the atlas and the UISprites using
 * it. When that list empties, releaseAtlas takes the sprite out of its atlas.
 */
using System.Collections.Generic;
using UnityEngine;

public class DynamicAtlasMgr
{
    private static DynamicAtlasMgr m_self = null;
    /// <summary>
    /// Counter appended to every new atlas name, OftenUse and Once alike, so each atlas GameObject
    /// gets a distinct name.
    /// </summary>
    private int mIdx;
    // 文武道图iconAssetbundle常驻内存
    private UnityEngine.AssetBundle mIconAsset;

    public static DynamicAtlasMgr Instance
    {
        get
        {
            if (m_self == null)
            {
                m_self = new DynamicAtlasMgr();
            }
            return m_self;
        }
    }

    /// <summary>
    /// OftenUse atlases come first, ordered by IconSize, so ResourceCallback tries the smallest
    /// fitting grid first; Once atlases are appended after them.
    /// </summary>
    private List<DynAtlasInfo> mExistAtlas = new List<DynAtlasInfo>();
    /// <summary>
    /// Per sprite name: its atlas, null while a load is pending, and the UISprites showing it.
    /// </summary>
    private Dictionary<string, UISpriteInfo> mSpriteInfos = new Dictionary<string, UISpriteInfo>();
    /// <summary>
    /// Cap on grid atlases; once it is reached, sprites that fit no existing grid go to a Once
    /// atlas.
    /// </summary>
    public static int MaxOftenUseDynAtlasCount = 2;

    //是否已经加载结束标志
    public bool IsIconAssetLoadOver { get; private set; }

    //调试代码：当前编辑器模式
    private bool mIsEditorMode = false;

    // 调试参数，是否使用resources
    public static bool UseResource = false;

    /// <summary>
    /// Reference record for one sprite name; the entry is removed when mCacheLst becomes empty.
    /// </summary>
    public class UISpriteInfo
    {
        public DynAtlasInfo mDinfo;
        public List<UISprite> mCacheLst = new List<UISprite>();
    }

    public DynamicAtlasMgr()
    {
        // 没有sprite需要进行动态修改时，文武道图不释放内存
        this.IsIconAssetLoadOver = false;
        // Every construction registers DelUISprite for this message, including instances made
        // outside Instance.
        Messenger<UISprite, string>.AddListener("DeleteSpriteFromDynamicAtlas", new Callback<UISprite, string>(DelUISprite));
    }

    /// <summary>
    /// Returns null without creating anything when the cap is already reached, but re-sorts the
    /// list in either case.
    /// </summary>
    public DynAtlasInfo CreateOftenUseDynAtlas(int cellSize, int textureSize)
    {
        int oftenUseDynAtlasCount = 0;
        for (int i = 0; i < this.mExistAtlas.Count; i++)
        {
            if (this.mExistAtlas[i].AtlasType == DynAtlasType.OftenUse)
            {
                oftenUseDynAtlasCount++;
            }
        }

        DynAtlasInfo tmpInfo = null;
        if (oftenUseDynAtlasCount < DynamicAtlasMgr.MaxOftenUseDynAtlasCount)
        {
            tmpInfo = new DynAtlasInfo(string.Format("{0}_oftenuse_atlas", this.mIdx++), cellSize, textureSize, DynAtlasType.OftenUse);
            this.mExistAtlas.Add(tmpInfo);
        }

        // OftenUse atlases sort before other types, and among themselves by IconSize ascending.
        this.mExistAtlas.Sort((x, y) =>
            {
                if (x.AtlasType != DynAtlasType.OftenUse)
                {
                    return 1;
                }
                else if (y.AtlasType != DynAtlasType.OftenUse)
                {
                    return -1;
                }
                else
                {
                    return x.IconSize.CompareTo(y.IconSize);
                }
            }
        );

        return tmpInfo;
    }

    /// <summary>
    /// Non-texture objects are ignored. The first OftenUse atlas whose cell fits both sides and has
    /// room gets the sprite; the first other atlas met is kept as a fallback. Otherwise a new grid
    /// atlas is made if under the cap and the sprite fits icon_size; failing that, the fallback is
    /// used or a Once atlas is created. With one full 90-pixel grid, a 64x64 icon gets a second
    /// grid, while a 120x80 icon goes to a Once atlas.
    /// </summary>
    private void ResourceCallback(string path, string name, UnityEngine.Object obj, string customData)
    {
        Texture2D sprTexture = obj as Texture2D;
        if (sprTexture != null)
        {
            DynAtlasInfo info = null;
            bool addSuccess = false;
            int curOftenUseDynAtlasCount = 0;
            // 寻找合适的图集将sprite填充。
            for (int i = 0; i < this.mExistAtlas.Count; i++)
            {
                if (this.mExistAtlas[i].AtlasType == DynAtlasType.OftenUse)
                {
                    curOftenUseDynAtlasCount++;
                    if (sprTexture.width <= this.mExistAtlas[i].IconSize && sprTexture.height <= this.mExistAtlas[i].IconSize && this.mExistAtlas[i].CanAddSprite())
                    {
                        info = this.mExistAtlas[i];
                        info.FillSprite(name, sprTexture);
                        addSuccess = true;
                        break;
                    }
                }
                else if (info == null)
                {
                    info = this.mExistAtlas[i];
                }
            }

            // 没有图集，创建图集
            if (!addSuccess)
            {
                if (curOftenUseDynAtlasCount < DynamicAtlasMgr.MaxOftenUseDynAtlasCount && sprTexture.height <= DynAtlasInfo.icon_size && sprTexture.width <= DynAtlasInfo.icon_size)
                {
                    info = CreateOftenUseDynAtlas(DynAtlasInfo.icon_size, 1024);
                }
                else if (info == null)
                {
                    info = new DynAtlasInfo(string.Format("{0}_once_atlas", this.mIdx++), DynAtlasInfo.icon_size, 1024, DynAtlasType.Once);
                    this.mExistAtlas.Add(info);
                }

                // FillSprite's result is not checked; setDynAtlas binds the name to info
                // regardless.
                info.FillSprite(name, sprTexture);
            }

            this.setDynAtlas(name, info);

            //释放资源，资源需要时会自行加载。
            // 释放时将所有的sprite重置
            if (info.AtlasType == DynAtlasType.OftenUse)
            {
                // Reached only for grid atlases, which hold their own copy of the pixels, so the
                // source can be unloaded. Once atlases keep the texture for repacking.
                if (UseResource == true)
                {
                    Resources.UnloadAsset(obj);
                }
                else if (mIsEditorMode)
                {
                    ResourceManager<UnityEngine.Object, ManyMgrs.SimpleGeneralResMgr>.GetInstance().Release("icon", name, obj);
                }
                else
                {
                    Resources.UnloadAsset(obj);
                }
            }
        }
    }

    /// <summary>
    /// Only the last path segment names the sprite: "icons/item/sword" becomes "sword". With no
    /// atlas, the sprite goes through the dynamic path. With a dynamic atlas, only an existing
    /// entry is reused. Any other atlas is assigned directly.
    /// </summary>
    public void SetUISprite(UISprite sprite, string spriteName, UIAtlas atlas = null)
    {
        if (sprite == null || string.IsNullOrEmpty(spriteName))
        {
            return;
        }

        string[] splitValue = spriteName.Split(new char[] { '/' });
        spriteName = splitValue[splitValue.Length - 1];
        if (atlas == null)
        {
            UISpriteInfo info = null;
            // 寻找动态图集里是否已经存有该图片。
            if (this.mSpriteInfos.ContainsKey(spriteName))
            {
                info = this.mSpriteInfos[spriteName];
                // mDinfo is null while an asynchronous load is pending; the sprite is then only
                // queued, and setDynAtlas binds it when the load ends.
                if (info.mDinfo != null)
                {
                    this.setDynUISprite(sprite, spriteName, info);
                }

                // A sprite that moves to this name is removed from any other name's list, which
                // may release that other name.
                if (!info.mCacheLst.Contains(sprite))
                {
                    info.mCacheLst.Add(sprite);
                    // 动态图集要考虑到sprite的变化，对将变成动态图集的sprite存在缓存的，需要删掉。
                    this.DeleteCacheSprite(sprite, info);
                }

            }
            else
            {
                info = new UISpriteInfo();
                info.mCacheLst.Add(sprite);
                this.mSpriteInfos[spriteName] = info;
                for (int i = 0; i < this.mExistAtlas.Count; i++)
                {
                    if (this.mExistAtlas[i].AtlasType == DynAtlasType.OftenUse && this.mExistAtlas[i].HasCacheSprite(spriteName))
                    {
                        // The cell still holds the pixels, so FillSprite takes its cache path and
                        // never reads this texture; it is passed only to get past the null check.
                        this.mExistAtlas[i].FillSprite(spriteName, (this.mExistAtlas[i].MyAtlas.texture as Texture2D));
                        // 意味着动态图集中有该sprite的pixel数据，用之填充Sprite，再ByPass其动态atlas
                        info.mDinfo = this.mExistAtlas[i];
                        this.setDynUISprite(sprite, spriteName, info);
                        this.DeleteCacheSprite(sprite, info);
                        return;
                    }
                }

                this.DeleteCacheSprite(sprite, info);
                if (UseResource)
                {
                    // Resources.Load is synchronous, so ResourceCallback sets mDinfo before this
                    // method returns.
                    Texture2D tmpTex = Resources.Load<Texture2D>(spriteName);
                    if (tmpTex == null)
                    {
                        this.mSpriteInfos.Remove(spriteName);
                        Debug.LogErrorFormat("{0} is not exist", spriteName);
                        return;
                    }

                    this.ResourceCallback(spriteName, spriteName, tmpTex, spriteName);
                }
                else if (mIsEditorMode)
                {
                    // Asynchronous: the sprite name is passed as the custom argument and comes
                    // back through editorResourceReadyCallback to ResourceCallback.
                    ResourceManager<UnityEngine.Object, ManyMgrs.SimpleGeneralResMgr>.GetInstance().Load("icon", spriteName, this.editorResourceReadyCallback, spriteName);
                }
                else
                {
					if (this.mIconAsset)
					{
						// A missing icon gives null, which ResourceCallback ignores, leaving
						// mDinfo null.
						Texture2D _icon = this.mIconAsset.LoadAsset(spriteName) as Texture2D;
						this.ResourceCallback(spriteName, spriteName, _icon, spriteName);
					}
					// No bundle yet or no such icon: forget the name so that a later request loads it.
					if (info.mDinfo == null)
					{
						this.mSpriteInfos.Remove(spriteName);
					}
                }
            }
        }
        else if (atlas.mIsDynamicAtlas)
        {
            UISpriteInfo info = null;
            if (this.mSpriteInfos.ContainsKey(spriteName))
            {
                info = this.mSpriteInfos[spriteName];
            }
            if (info != null)
            {
                this.setDynUISprite(sprite, spriteName, info);

                if (!info.mCacheLst.Contains(sprite))
                {
                    info.mCacheLst.Add(sprite);
                }
            }
            else
            {
                Debug.LogErrorFormat("not exist sprite '{0}' in dynAtlas", spriteName);
            }
        }
        else
        {
            sprite.atlas = atlas;
            sprite.spriteName = spriteName;
            // Sliced sprites keep their widget size; other types are resized to the sprite's pixel
            // size.
            if (sprite.type != UIBasicSprite.Type.Sliced)
            {
                sprite.MakePixelPerfect();
            }
        }
    }

    /// <summary>
    /// Finds the first name other than exceptInfo whose list holds the sprite, removes it there,
    /// and releases that name if its list is now empty.
    /// </summary>
    private void DeleteCacheSprite(UISprite sprite, UISpriteInfo exceptInfo)
    {
        Dictionary<string, UISpriteInfo>.Enumerator itor = this.mSpriteInfos.GetEnumerator();
        bool find = false;
        while (itor.MoveNext())
        {
            UISpriteInfo info = itor.Current.Value;
            if (info == exceptInfo)
            {
                continue;
            }
            for (int i = 0; i < info.mCacheLst.Count; i++)
            {
                if (info.mCacheLst.Contains(sprite))
                {
                    info.mCacheLst.Remove(sprite);
                    // 对于引用为0的调用releaseAtlas将sprite释放掉
                    if (info.mCacheLst.Count == 0)
                    {
                        // Removing from the dictionary invalidates the enumerator. This works only
                        // because both loops break right after, without calling MoveNext again.
                        this.mSpriteInfos.Remove(itor.Current.Key);
                        this.releaseAtlas(info.mDinfo, itor.Current.Key);
                    }
                    find = true;
                    break;
                }
            }
            if (find)
            {
                break;
            }
        }
    }

    /// <summary>
    /// Handler for the DeleteSpriteFromDynamicAtlas message. The atlas check skips sprites
    /// reassigned since registration: the sprite's atlas must match the entry's, or both must be
    /// null while a load is pending.
    /// </summary>
    public void DelUISprite(UISprite sprite, string spriteName)
    {
        if (sprite == null || string.IsNullOrEmpty(spriteName))
        {
            return;
        }

        if (this.mSpriteInfos.ContainsKey(spriteName))
        {
            UISpriteInfo info = this.mSpriteInfos[spriteName];
            if (info.mCacheLst.Contains(sprite))
            {
                // 确保是最开始赋sprite时赋值的
                if ((info.mDinfo == null && sprite.atlas == null) || (info.mDinfo != null && info.mDinfo.MyAtlas == sprite.atlas))
                {
                    info.mCacheLst.Remove(sprite);
                    if (info.mCacheLst.Count == 0)
                    {
                        this.mSpriteInfos.Remove(spriteName);
                        this.releaseAtlas(info.mDinfo, spriteName);
                    }
                    else
                    {
                        // 如果缓存列表非真正使用的情况下， 停止UI界面时最后一个释放， 界面无法打开
                        // 因为cachelist中是空了，DelUISprite无法正确执行到releaseAtlas
                        // 列表中已经没有了正在实际使用的对象
                        int count = 0;
                        // Counts leading entries that Unity reports as destroyed and stops at the
                        // first live one; the name is released only if all are destroyed. For
                        // [destroyed, destroyed] the count is 2 and the name goes; for [destroyed,
                        // live] the count stops at 1.
                        for (int idx = 0; idx < info.mCacheLst.Count; idx++)
                        {
                            if (info.mCacheLst[idx])
                            {
                                break;
                            }
                            count++;
                        }
                        if (count == info.mCacheLst.Count)
                        {
                            info.mCacheLst.Clear();
                            this.mSpriteInfos.Remove(spriteName);
                            this.releaseAtlas(info.mDinfo, spriteName);
                        }
                    }
                    // Detaches the atlas only if the sprite still shows this name, so a sprite
                    // already switched to another dynamic name keeps its atlas.
                    if (spriteName.Equals(sprite.DynamicSpriteName))
                    {
                        sprite.atlas = null;
                    }
                }
            }
        }
    }

    /// <summary>
    /// DelSprite moves the sprite into the atlas cache or triggers a repack; the atlas leaves
    /// mExistAtlas only if Release returns true.
    /// </summary>
    private void releaseAtlas(DynAtlasInfo dinfo, string spriteName)
    {
        if (dinfo != null && !string.IsNullOrEmpty(spriteName))
        {
            dinfo.DelSprite(spriteName);
            if (dinfo.Release())
            {
                this.mExistAtlas.Remove(dinfo);
            }
        }
    }

    /// <summary>
    /// Expects info.mDinfo to be set, since its atlas is read without a check. DynamicSpriteName
    /// records the bound name, which DelUISprite compares later.
    /// </summary>
    private void setDynUISprite(UISprite sprite, string spriteName, UISpriteInfo info)
    {
        if (sprite == null || info == null || string.IsNullOrEmpty(spriteName))
        {
            return;
        }
        
        sprite.atlas = info.mDinfo.MyAtlas;
        
        sprite.DynamicSpriteName = spriteName;
        if (sprite.type != UIBasicSprite.Type.Sliced)
        {
            sprite.MakePixelPerfect();
        }
    }

    /// <summary>
    /// Called once a texture has been placed. If the name still has an entry, every sprite queued
    /// during the load is bound now. If the entry is gone, the new sprite is deleted from the atlas
    /// at once.
    /// </summary>
    private void setDynAtlas(string spriteName, DynAtlasInfo dInfo)
    {
        if (this.mSpriteInfos.ContainsKey(spriteName))
        {
            UISpriteInfo info = this.mSpriteInfos[spriteName];
            info.mDinfo = dInfo;
            // 资源加载需要时间，可能此时UI已经WidgetDestroy. 对引用在cache中列表的， 重新设置一下atlas。
            for (int i = 0; i < info.mCacheLst.Count; i++)
            {
                this.setDynUISprite(info.mCacheLst[i], spriteName, info);
            }
        }
        else
        {
            this.releaseAtlas(dInfo, spriteName);
        }
    }

    /// <summary>
    /// Only bundle mode downloads anything; in Resources and editor modes icons load one by one, so
    /// loading is reported finished at once.
    /// </summary>
    public void LoadIconAsset()
    {
        if (!mIsEditorMode && UseResource == false)
        {
            AssetRequestData request = CSPool<AssetRequestData>.GetInstance().Spawn();
            request.Init("icon", null, null, null, StringToHashPool.GetHash("icon"), 0, eAssetLoadQueue.Normal);
            AssetBundleManager.GetInstance().DownloadAssetBundle(request, this.resourceReadyCallback);
        }
        else
        {
            this.IsIconAssetLoadOver = true;
        }
    }

    private void resourceReadyCallback(AssetRequestData rRequest)
    {
        if (string.IsNullOrEmpty(rRequest.error))
        {
            // Gets the bundle by reflection through a non-public AssetBundleManager method. On
            // error or a null result, mIconAsset stays unset and IsIconAssetLoadOver stays false.
            object v = AssetBundleManager.GetInstance().GetType().InvokeMember("GetLoadedAssetBundle", System.Reflection.BindingFlags.InvokeMethod | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, AssetBundleManager.GetInstance(), new object[] { rRequest.mAssetBundleName });
            if (v != null)
            {
                this.mIconAsset = v as UnityEngine.AssetBundle;
                this.IsIconAssetLoadOver = true;
            }
        }
    }

    private void editorResourceReadyCallback(UnityEngine.Object obj,string abName,string resName,object arg)
    {
        string _name = (string)arg;
        this.ResourceCallback(_name, _name, obj, _name);
    }

    /// <summary>
    /// Strips the path as SetUISprite does, then loads the title texture from the icon bundle
    /// synchronously. Nothing happens in editor mode or before the bundle is loaded.
    /// </summary>
    public void SetTitle(UITexture texture, string tilte)
    {
        string[] splitValue = tilte.Split(new char[] { '/' });
        tilte = splitValue[splitValue.Length - 1];

        if (mIsEditorMode)
        {
            return;
        }

        if (this.mIconAsset)
        {
            Texture2D _icon = this.mIconAsset.LoadAsset(tilte) as Texture2D;
            this.TitleResourceCallBack(texture, _icon);
        }
    }
    private void TitleResourceCallBack(UITexture texture, Texture title)
    {
        // Unity's bool check skips a null or destroyed UITexture.
        if (texture)
        {
            texture.shader = Shader.Find("Custom/PlayerTitleLogoFlash");
            texture.mainTexture = title;
            texture.MakePixelPerfect();
        }
            
    }
}
