/*
 * Builds one runtime NGUI atlas on its own texture and keeps it current as named sprites are added
 * and removed. In OftenUse mode the texture is a fixed grid of square cells. FillSprite copies
 * pixels into a free cell. DelSprite moves a cell to a cache list, so a later request for the same
 * name needs no copy. When no cell is free, the least-used cached cell is overwritten. In Once
 * mode each sprite keeps its own texture, and every add or delete repacks them all into a new
 * texture. Both modes end in updateAtlas, which rebuilds the atlas sprite list.
 */
using System.Collections.Generic;
using UnityEngine;

public class DynAtlasInfo
{
    /// <summary>
    /// Edge length in pixels of one grid cell; a sprite's rect is clamped to this size.
    /// </summary>
    private int mIconSize;
    /// <summary>
    /// Number of grid cells, the square of textureSize / iconSize; for 1024 and 90 that is 11 * 11
    /// = 121.
    /// </summary>
    private int mCount;
    /// <summary>
    /// Cell size the manager passes when it creates atlases, and the largest side it routes into a
    /// new grid atlas.
    /// </summary>
    public static int icon_size = 90;
    private string mAtlasName;
    // 动态图集中存储的线性表，以空间划分
    private List<DynSpriteInfo> mSpriteInfo;
    /// <summary>
    /// OftenUse cells whose sprite was deleted but whose pixels are still in the texture. They are
    /// kept sorted by mUseCount from highest to lowest, so the end holds the next cell to evict.
    /// </summary>
    private List<DynSpriteInfo> mCacheLst;
    private UIAtlas mAtlas;
    /// <summary>
    /// Sprites currently shown by the atlas, by name; DelSprite moves a name from here to
    /// mCacheLst.
    /// </summary>
    private Dictionary<string, DynSpriteInfo> mSpriteInfoDict;
    private DynAtlasType mAtlasType;
    /// <summary>
    /// Indices of grid cells not yet cleared to transparent; InitWhitePlace removes an index the
    /// first time it clears that cell.
    /// </summary>
    private List<int> mWhitePlace;// 空白图的区域

    public UIAtlas MyAtlas
    {
        get
        {
            return this.mAtlas;
        }
    }

    public string AtlasName
    {
        get
        {
            return mAtlasName;
        }
    }

    public DynAtlasType AtlasType
    {
        get
        {
            return this.mAtlasType;
        }
    }

    public int IconSize
    {
        get
        {
            return this.mIconSize;
        }
    }


    // 图集大小， 默认1024 * 1024
    private int mTextureSize = 1024;

    /// <summary>
    /// Creates the texture and the atlas object first. For OftenUse it then lays out the cell grid;
    /// Once atlases start with no cells and get their texture from updateAtlas.
    /// </summary>
    public DynAtlasInfo(string atlasName, int iconSize, int textureSize, DynAtlasType type = DynAtlasType.OftenUse)
    {
        this.mAtlasName = atlasName;
        this.mIconSize= iconSize;
        this.mTextureSize = textureSize;
        this.mAtlasType = type;

        this.mSpriteInfo = new List<DynSpriteInfo>();
        this.mCacheLst = new List<DynSpriteInfo>();
        this.mSpriteInfoDict = new Dictionary<string, DynSpriteInfo>();
        this.mWhitePlace = new List<int>();

        // Integer division drops the remainder: 1024 / 90 gives 11 cells per side, covering 990
        // pixels and leaving a 34-pixel strip.
        int iconSpace = this.mTextureSize / this.mIconSize;
        this.mCount = iconSpace * iconSpace;

        Texture2D dynTexture = new Texture2D(this.mTextureSize, this.mTextureSize, TextureFormat.RGBA32, false, false);
        dynTexture.wrapMode = TextureWrapMode.Clamp;
        dynTexture.filterMode = FilterMode.Bilinear;
        this.InitAtlas(atlasName, dynTexture);

        // 目前只针对经常使用的动态图集。
        if (this.mAtlasType == DynAtlasType.OftenUse)
        {
            for (int i = 0; i < iconSpace; i++)
            {
                for (int j = 0; j < iconSpace; j++)
                {
                    // Cell (i, j) gets index i * iconSpace + j, the same number stored in
                    // mWhitePlace, so InitWhitePlace can map an index back to this entry.
                    this.mSpriteInfo.Add(new DynSpriteInfo(i * iconSize, j * iconSize));
                    this.mWhitePlace.Add(i*iconSpace + j);
                }
            }

            int spaceSize = iconSpace * mIconSize;
            // Pixels past the last full cell never hold a sprite, so they are cleared once here.
            // The first loop clears every x in rows at or above spaceSize; the second clears the
            // columns right of spaceSize below that.
            if (spaceSize < this.mTextureSize)
            {
                Color color = new Color(0, 0, 0, 0);
                
                for (int i = 0; i < this.mTextureSize; i++)
                {
                    for (int j = spaceSize; j < this.mTextureSize; j++)
                    {
                        dynTexture.SetPixel(i, j, color);
                    }
                }

                for (int i = spaceSize; i < this.mTextureSize; i++)
                {
                    for (int j = 0; j < spaceSize; j++)
                    {
                        dynTexture.SetPixel(i, j, color);
                    }
                }
            }
            dynTexture.Apply();
        }
    }

    /// <summary>
    /// Clears to transparent the cell idx and the cells at idx + 1, idx + iconSpace and idx +
    /// iconSpace + 1, skipping any already cleared or outside the grid. For iconSpace 11 and idx
    /// 13, the candidates are 14, 24, 25 and 13. For the last cell, 120, only 120 can still be
    /// listed.
    /// </summary>
    private void InitWhitePlace(int idx)
    {
        List<int> sameIdxs = new List<int>();
        int iconSpace = (int)Mathf.Sqrt(this.mCount);
        int x = idx % iconSpace;
        int y = idx / iconSpace;
        if (x < iconSpace)
        {
            sameIdxs.Add(idx + 1);
            if (y < iconSpace)
            {
                sameIdxs.Add(idx + iconSpace);
                sameIdxs.Add(idx + iconSpace + 1);
            }
        }
        else
        {
            if (y < iconSpace)
            {
                sameIdxs.Add(idx + iconSpace + 1);
            }
        }

        sameIdxs.Add(idx);

        List<int> delIdx = new List<int>();

        for (int i = 0; i < sameIdxs.Count; i++)
        {
            // Contains keeps each cell cleared at most once. It also drops indices past the end of
            // the grid, which would otherwise index mSpriteInfo out of range.
            if (this.mWhitePlace.Contains(sameIdxs[i]))
            {
                this.mWhitePlace.Remove(sameIdxs[i]);
                delIdx.Add(sameIdxs[i]);
            }
        }

        if (delIdx.Count > 0)
        {
            Color[] colors = new Color[this.mIconSize * this.mIconSize];
            for (int i = 0; i < colors.Length; i++)
            {
                colors[i].r = 0;
                colors[i].g = 0;
                colors[i].b = 0;
                colors[i].a = 0;
            }
            for (int i = 0; i < delIdx.Count; i++)
            {
                Texture2D dynTexture = this.mAtlas.spriteMaterial.mainTexture as Texture2D;
                DynSpriteInfo dynspr = this.mSpriteInfo[delIdx[i]];
                if (dynTexture != null)
                {
                    dynTexture.SetPixels(dynspr.mStartX, dynspr.mStartY, this.mIconSize, this.mIconSize, colors);
                }
            }
        }
    }

    /// <summary>
    /// DontDestroyOnLoad keeps the atlas GameObject alive across scene loads, so sprites bound to
    /// it keep their atlas.
    /// </summary>
    private void InitAtlas(string atlasName, Texture2D texture)
    {
        GameObject mgr = new GameObject(atlasName);
        this.mAtlas = mgr.AddComponent<UIAtlas>();

        Shader shader = Shader.Find("Unlit/Transparent Colored");
        Material mat = new Material(shader);
        this.mAtlas.spriteMaterial = mat;

        this.mAtlas.spriteMaterial.mainTexture = texture;
        this.mAtlas.mIsDynamicAtlas = true;

        UnityEngine.Object.DontDestroyOnLoad(mgr);
    }

    /// <summary>
    /// Once atlases always accept a sprite. OftenUse atlases accept while there are fewer live
    /// sprites than cells. Cached cells are not counted, so true can also mean FillSprite must
    /// evict a cached cell.
    /// </summary>
    public bool CanAddSprite()
    {
        return (this.mAtlasType != DynAtlasType.OftenUse || this.mSpriteInfoDict.Count < this.mCount);
    }

    public bool HasSprite(string spriteName)
    {
        if (this.mSpriteInfoDict.ContainsKey(spriteName))
        {
            return true;

        }
        return false;
    }

    /// <summary>
    /// True means the pixels are still in the texture, so FillSprite can restore the sprite without
    /// copying.
    /// </summary>
    public bool HasCacheSprite(string spriteName)
    {
        for (int i = 0; i < mCacheLst.Count; i++)
        {
            if (this.mCacheLst[i].mAtlasSprite.name.Equals(spriteName))
            {
                return true;
            }
        }
        return false;
    }

    public bool Release(bool force = false)
    {
        return false;
    }

    /// <summary>
    /// In OftenUse mode the cell keeps its pixels and moves to the cache. In Once mode the entry
    /// and its texture reference are dropped and the rest are repacked. Unknown names change
    /// nothing.
    /// </summary>
    public bool DelSprite(string spriteName)
    {
        if (this.mSpriteInfoDict.ContainsKey(spriteName))
        {
            DynSpriteInfo dinfo = this.mSpriteInfoDict[spriteName];
            this.mSpriteInfoDict.Remove(spriteName);
            
            if (this.mAtlasType == DynAtlasType.OftenUse)
            {
                dinfo.mUsed = false;
                this.mCacheLst.Add(dinfo);
                // Negating CompareTo sorts by use count descending, which leaves the least-used
                // cell at the end, where FillSprite takes eviction candidates.
                this.mCacheLst.Sort((x, y) =>
                {
                    // 降低性能， 放在这里为了取得准确值
                    return -(x.mUseCount).CompareTo(y.mUseCount);
                }
                );
                this.updateAtlas();
            }
            else
            {
                dinfo.mTex = null;
                // Keeps mSpriteInfo in the same order as the texture array updateAtlas packs;
                // getSprites relies on that order.
                this.mSpriteInfo.Remove(dinfo);
                this.updateAtlas();
            }
            
        }
        return false;
    }

    /// <summary>
    /// Returns false for a name already present or a null texture. Otherwise it stores the sprite
    /// if a cell can be found, then refreshes the sprite list.
    /// </summary>
    public bool FillSprite(string spriteName, Texture2D sprTexture)
    {
        if (this.mSpriteInfoDict.ContainsKey(spriteName) || sprTexture == null)
        {
            return false;
        }
        if (this.mAtlasType == DynAtlasType.OftenUse)
        {
            DynSpriteInfo info = null;
            bool hasCacheSprite = false;
            // 在缓存列表中寻找该资源
            for (int i = 0; i < this.mCacheLst.Count; i++)
            {
                if (this.mCacheLst[i].mAtlasSprite.name.Equals(spriteName))
                {
                    // A cache hit means the cell already holds this sprite's pixels, so sprTexture
                    // is not read.
                    info = this.mCacheLst[i];
                    info.mUsed = true;
                    this.mCacheLst.RemoveAt(i);
                    hasCacheSprite = true;
                    break;
                }
            }
            // 如果缓冲列表中没有， 则从图集中寻找空白的位置。
            if (info == null && this.CanAddSprite())
            {
                for (int i = 0; i < this.mSpriteInfo.Count; i++)
                {
                    // Scanning in index order fills the grid from index 0 upward.
                    if (!this.mSpriteInfo[i].mFilled && !this.mSpriteInfo[i].mUsed)
                    {
                        info = this.mSpriteInfo[i];
                        this.InitWhitePlace(i);
                        break;
                    }
                }
                // 如果没有找到空白的纹理，则从缓存中得到，原来的那个也需要清除掉
                if (info == null)
                {
                    // Reached only when every cell is live or cached. CanAddSprite guaranteed
                    // fewer live sprites than cells, so at least one cell is cached, and the last
                    // one has the lowest use count.
                    int endId = this.mCacheLst.Count - 1;
                    info = this.mCacheLst[endId];
                    this.mCacheLst.RemoveAt(endId);
                    // Marks the evicted cell empty until the copy below refills it under the new
                    // name.
                    info.mFilled = false;
                }
            }

            if (info != null)
            {
                this.mSpriteInfoDict[spriteName] = info;
                // 如果不是在缓冲里找到的，则需要拷贝像素
                if (!hasCacheSprite)
                {
                    Texture2D dynTexture = this.mAtlas.spriteMaterial.mainTexture as Texture2D;
                    Color[] spriteTexture = sprTexture.GetPixels();
                    // Texture y grows upward, so adding iconSize - height aligns a smaller sprite
                    // to the cell top. With iconSize 90, a 64-pixel-high sprite in a cell starting
                    // at y 180 goes to rows 206 through 269.
                    dynTexture.SetPixels(info.mStartX, info.mStartY + (this.mIconSize - sprTexture.height), sprTexture.width, sprTexture.height, spriteTexture);
                    info.mAtlasSprite.name = spriteName;
                    // The rect's y counts from the top of the texture, so the cell is flipped:
                    // 1024 - 180 - 90 = 754.
                    info.mAtlasSprite.SetRect(info.mStartX, this.mTextureSize - info.mStartY - this.mIconSize, sprTexture.width > this.mIconSize ? this.mIconSize : sprTexture.width, sprTexture.height > this.mIconSize ? this.mIconSize : sprTexture.height);
                    info.mFilled = true;
                    info.mUsed = true;
                    dynTexture.Apply();

					if( (sprTexture.width > this.mIconSize) || (sprTexture.height > this.mIconSize))
					{
						Debug.LogWarning("DynammicAtlasMgr not support icon size larger than " + this.mIconSize);
					}
                }
            }

        }
        else
        {
            DynSpriteInfo info = new DynSpriteInfo(0, 0);
            info.mAtlasSprite.name = spriteName;
            info.mTex = sprTexture;
            this.mSpriteInfo.Add(info);
            this.mSpriteInfoDict[spriteName] = info;
        }

        this.updateAtlas();

        return true;
    }

    /// <summary>
    /// OftenUse lists only live sprites, so cached cells drop out of the atlas while their pixels
    /// stay. Once mode packs every stored texture with 1-pixel padding into a new texture, destroys
    /// the old one and maps the rects back onto the sprite data.
    /// </summary>
    private void updateAtlas()
    {
        if (this.mAtlasType == DynAtlasType.OftenUse)
        {
            Dictionary<string, DynSpriteInfo>.Enumerator itor = this.mSpriteInfoDict.GetEnumerator();
            List<UISpriteData> lst = new List<UISpriteData>();
            while (itor.MoveNext())
            {
                lst.Add(itor.Current.Value.mAtlasSprite);
            }
            this.mAtlas.spriteList = lst;
            this.mAtlas.MarkSpriteListAsChanged();

        }
        else
        {
            List<Texture2D> texLst = new List<Texture2D>();
            for (int i = 0; i < this.mSpriteInfo.Count; i++)
            {
                texLst.Add(this.mSpriteInfo[i].mTex);
            }

            var dynTex = new Texture2D(this.mTextureSize, this.mTextureSize, TextureFormat.ARGB32, false, false);
            dynTex.filterMode = FilterMode.Bilinear;
            // PackTextures resizes dynTex to fit and returns one rect per input, in 0..1 texture
            // space and in input order.
            var rects = dynTex.PackTextures(texLst.ToArray(), 1);

            UnityEngine.Object.Destroy(this.mAtlas.spriteMaterial.mainTexture);
            this.mAtlas.spriteMaterial.mainTexture = dynTex;
            this.mAtlas.spriteList = this.getSprites(rects, dynTex);
            this.mAtlas.MarkSpriteListAsChanged();
            this.mAtlas.MarkAsChanged();

        }
    }

    /// <summary>
    /// Entry i of rects belongs to mSpriteInfo[i] because texLst was built in that order. The
    /// existing UISpriteData objects are updated in place, so their names are kept.
    /// </summary>
    private List<UISpriteData> getSprites(Rect[] rects, Texture2D tex)
    {
        List<UISpriteData> resLst = new List<UISpriteData>();
        for (int i = 0; i < rects.Length; i++)
        {
            var spriteRect = NGUIMath.ConvertToPixels(rects[i], tex.width, tex.height, true);
            UISpriteData resInfo = this.mSpriteInfo[i].mAtlasSprite;
            resInfo.x = Mathf.RoundToInt(spriteRect.x);
            resInfo.y = Mathf.RoundToInt(spriteRect.y);
            resInfo.width = Mathf.RoundToInt(spriteRect.width);
            resInfo.height = Mathf.RoundToInt(spriteRect.height);
            resLst.Add(resInfo);
        }
        return resLst;
    }
}
