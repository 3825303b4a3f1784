/*
 * Draws a minimap of the current level: the map texture, the local player's position readout and a
 * pooled icon for each tracked Npc. Npcs are added to _mNpcLst and _mOtherNpcTrans through Init or
 * CreateOrDelNpc, and RegisterNpc assigns each one an icon. Each icon's sprite and depth come from
 * its MinimapNpcState. World positions pass through GetFixedPos, which subtracts the map offsets
 * and scales by the texture-to-map ratios. Release returns the texture and all icons, and
 * ReleaseAll then reloads the map named by LevelManager.loadMapInfo.
 */
using UnityEngine;
using System.Collections.Generic;
using ManyMgrs;

public class Minimap : MonoBehaviour
{
    /// <summary>
    /// Sprite draw depths: the player is drawn over task markers, and task markers over ordinary
    /// npc icons.
    /// </summary>
    public const int PLAYERDEPTH = 7;
    public const int TASKDEPTH = 6;
    public const int NPCDEPTH = 5;
    private Vector3 _mMapStartOffset = Vector3.zero;
    private Vector3 _mMapPosOffset = Vector3.zero;
    /// <summary>
    /// Map-to-texture scale factors, recomputed in ReleaseAll; x scales world x and y scales world
    /// z.
    /// </summary>
    private float _mXratio = 1;
    private float _mYratio = 2;
    /// <summary>
    /// Clip edges cached by CachedPanelData: x right, y top, z left, w bottom.
    /// </summary>
    private Vector4 _mPanelClipData = Vector4.zero;
    private const float fixedTime = 1;
    /// <summary>
    /// Next Time.time at which FixedUpdateOthers may run again.
    /// </summary>
    private float _mFixedTime;
    /// <summary>
    /// Resource name of the loaded map texture; Release only returns a texture while this is
    /// non-empty.
    /// </summary>
    private string _mPreMapResName = string.Empty;
    private const string _mABName = "minimap/{0}";
    /// <summary>
    /// Pool of freed icon transforms, reused by GetOrCreateIcon before any new one is instantiated.
    /// </summary>
    private BetterList<Transform> _mUnUseIcon = new BetterList<Transform>();
    public UILabel mMapName;
    public UILabel mPlayerPos;
    public GameObject mOtherNpcIcon;
    public Transform mBgTransform;
    public UISprite mMaskSprite;
    public UITexture mMiniMapTexture;
    public UIPanel mMaskPanel;
    private BetterList<Npc> _mNpcLst = new BetterList<Npc>();
    private Dictionary<Npc, Transform> _mOtherNpcTrans = new Dictionary<Npc, Transform>();
    private Dictionary<Npc, UISprite> _mOtherNpcSprites = new Dictionary<Npc, UISprite>();
    private Transform _mMainPlayerIcon;
    void Awake()
    {
        // Clears any previous state and starts the texture load before the listeners below can
        // fire.
        ReleaseAll();
        GameMessage<MSG_LevelLoaded>.msgHandlers += OnSceneLoaded;
        Messenger.AddListener("Key_PlayerChangePos", UpdatePos);
    }

    void Init()
    {
        var allNpc = NpcSet.instance.Npcs;
        // The list check skips npcs already tracked, and RegisterNpc logs a warning for an npc
        // that already has an icon.
        foreach (var kvp in allNpc)
        {
            if (!_mNpcLst.Contains(kvp.Value))
                _mNpcLst.Add(kvp.Value);
            RegisterNpc(kvp.Value);
        }
    }

    void Start()
    {
        // Runs in Start rather than Awake, so the mask panel's clip region has been computed by
        // the time it is read.
        CachedPanelData();
    }

    void OnDestroy()
    {
        GameMessage<MSG_LevelLoaded>.msgHandlers -= OnSceneLoaded;
        Messenger.RemoveListener("Key_PlayerChangePos", UpdatePos);
    }

    /// <summary>
    /// Refreshes only the coordinate label; it is invoked both by the "Key_PlayerChangePos" message
    /// and by the timed refresh.
    /// </summary>
    void UpdatePos()
    {
        Npc npc = Player.me.GetNpc();
        if (npc != null)
        {
            Vector3 pos = npc.DisplayPos;
            if (mPlayerPos)
                mPlayerPos.text = string.Format("{0},{1}", pos.x, pos.z);
        }
    }

    /// <summary>
    /// A created message adds the npc to the list and gives it an icon. A removal message drops the
    /// npc from the list and returns its icon to the pool.
    /// </summary>
    void CreateOrDelNpc(MSG_NpcCreated msg)
    {
        Npc npc = msg.npc;
        if (msg.created)
        {
            if (!_mNpcLst.Contains(npc))
                _mNpcLst.Add(npc);
            RegisterNpc(npc);
        }
        else
        {
            _mNpcLst.Remove(npc);
            UnRegisterNpc(npc);
        }
    }

    void RegisterNpc(Npc npc)
    {
        if (!_mOtherNpcTrans.ContainsKey(npc))
        {
            if (npc != null)
            {
                // A null icon means there is no pooled icon and no prefab, so the npc is left
                // unregistered.
                Transform iconTransform = GetOrCreateIcon();
                if (iconTransform == null)
                    return;
                MinimapNpcState state = GetNpcState(npc);
                _mOtherNpcTrans[npc] = iconTransform;
                CachedPlayerSprite(npc, iconTransform);
                UpdateSpriteIcon(iconTransform, state);
                iconTransform.gameObject.SetActive(true);
            }
        }
        else
            Debug.LogWarning("MiniMap:RegisterNpc already has Npc[" + npc.id + "]");
    }

    void UnRegisterNpc(Npc npc)
    {
        if (npc != null && _mOtherNpcTrans.ContainsKey(npc))
        {
            Transform iconTransform = _mOtherNpcTrans[npc];
            ReleaseTrans(iconTransform);
            _mOtherNpcTrans.Remove(npc);
            // Clears the cached player icon so that UpdateMainPlayerPos looks it up again if the
            // player is registered anew.
            if (npc.IsMainPlayer())
            {
                _mMainPlayerIcon = null;
            }
        }
    }

    void Release()
    {
        var mgr = ResourceManager<Texture, TextureManager>.GetInstance();
        // The texture is returned under the same bundle path format that ReleaseAll used to load
        // it.
        if (mgr != null && !string.IsNullOrEmpty(_mPreMapResName))
        {
            mgr.Release(string.Format(_mABName, _mPreMapResName), _mPreMapResName, mMiniMapTexture.mainTexture);
            mMiniMapTexture.mainTexture = null;
            _mPreMapResName = string.Empty;
        }

        foreach (Transform iconTransform in _mOtherNpcTrans.Values)
        {
            if (iconTransform != null)
                ReleaseTrans(iconTransform);
        }

        // _mNpcLst is not cleared here, so npcs already tracked stay in the list without icons.
        _mOtherNpcTrans.Clear();
        _mOtherNpcSprites.Clear();
        _mMainPlayerIcon = null;
    }

    void ReleaseAll()
    {
        Release();
        var info = LevelManager.loadMapInfo;
        if (info != null)
        {
            mMapName.text = info.name;
            _mMapStartOffset = new Vector3(info.offsetX, 0, info.offsetY);
            _mMapPosOffset = info.mapOffset;
            ResourceManager<Texture, TextureManager>.GetInstance().Load(string.Format(_mABName, info.miniMapRes),
                     info.miniMapRes, LoadMinimapTex, this);
            // Example: a 512-pixel-wide texture on a map 256 units wide gives _mXratio = 2.
            _mXratio = mMiniMapTexture.width / info.mapSizeX;
            _mYratio = mMiniMapTexture.height / info.mapSizeY;
        }
    }

    void UpdateBgPosition()
    {
        Npc player = Player.me.GetNpc();
        if (player != null)
        {
            Vector3 pos = GetFixedPos(player);
            // Shifts the background by half the mask size, and GetFixedMapPos then clamps the
            // result to the cached clip edges.
            pos -= new Vector3(mMaskSprite.width * 0.5f, mMaskSprite.height * 0.5f);
            mBgTransform.localPosition = GetFixedMapPos(pos);
        }
    }

    void UpdateMainPlayerPos()
    {
        Npc player = Player.me.GetNpc();
        if (player != null)
        {
            // The player is registered like any other npc, so its icon is found in _mOtherNpcTrans
            // and switched to the "self" sprite.
            if (_mMainPlayerIcon == null)
            {
                if (_mOtherNpcTrans.TryGetValue(player, out _mMainPlayerIcon))
                    UpdateSpriteIcon(_mMainPlayerIcon, MinimapNpcState.self);
            }
            if (_mMainPlayerIcon != null)
            {
                if (player.GetActor() != null)
                {
                    Vector3 v = player.GetActor().transform.eulerAngles;
                    _mMainPlayerIcon.localPosition = GetFixedPos(player);
                    // Turns the actor's world yaw into a UI z rotation. Example: yaw 0 (facing +z)
                    // gives 90°, which points the icon up, because map y is world z.
                    _mMainPlayerIcon.localRotation = Quaternion.Euler(new Vector3(0, 0, -v.y + 90));
                }
                else
                    _mMainPlayerIcon.localPosition = Vector3.zero;
            }

            Vector3 pos = player.DisplayPos;
            if (mPlayerPos)
                mPlayerPos.text = string.Format("{0},{1}", pos.x, pos.z);
        }
    }

    /// <summary>
    /// Limits the label, other-npc positions and icon states to one refresh per fixedTime second.
    /// </summary>
    void FixedUpdateOthers()
    {
        if (_mFixedTime < Time.time)
        {
            UpdatePos();
            UpdateOtherPlayerPos();
            UpdateOthNpcIcon();
            _mFixedTime = Time.time + fixedTime;
        }   
    }

    void UpdateOtherPlayerPos()
    {
        for (int i = 0, imax = _mNpcLst.size; i < imax; ++i)
        {
            Npc npc = _mNpcLst[i];
            // The main player is skipped here because UpdateMainPlayerPos positions and rotates
            // its icon.
            if (npc != null && !npc.IsMainPlayer() && _mOtherNpcTrans.ContainsKey(npc))
            {
                Vector3 fixedPos = GetFixedPos(npc);
                _mOtherNpcTrans[npc].localPosition = fixedPos;
            }    
        }
    }

    void UpdateOthNpcIcon()
    {
        for (int i = 0, imax = _mNpcLst.size; i < imax; ++i)
        {
            Npc npc = _mNpcLst[i];
            if (npc != null && !npc.IsMainPlayer() && _mOtherNpcSprites.ContainsKey(npc))
            {
                UISprite sprite = _mOtherNpcSprites[npc];                
                // When the helper applies a task marker to the sprite, that marker is kept and
                // only raised to task depth. Otherwise the ordinary state icon is restored.
                if (!UIHelper.SetTaskNpcState(npc, sprite))
                {
                   MinimapNpcState state = GetNpcState(npc);
                   UpdateSpriteIcon(sprite, state);
                }
                else
                    sprite.depth = TASKDEPTH;
            }      
        }
    }

    Vector3 GetFixedPos(Npc npc)
    {
        if (npc != null && npc.GetActor() != null)
        {
            // Example: MpsX 120, start offset 20, position offset 0 and ratio 2 give x = (120 -
            // 20) * 2 = 200. The offset's y component is subtracted from z.
            float x = npc.MpsX;
            float z = npc.MpsZ;
            x -= _mMapStartOffset.x + _mMapPosOffset.x;
            z -= _mMapStartOffset.z + _mMapPosOffset.y;
            x *= _mXratio;
            z *= _mYratio;  
            // World z becomes the UI y axis.
            return new Vector3(x,z,0);
        }
        // An npc without an actor maps to the origin.
        return Vector3.zero;
    }

    Vector3 GetFixedMapPos(Vector3 v)
    {
        // Clamps x between the right edge and the left edge plus the texture width, and clamps y
        // the same way using the top edge and the bottom edge plus the texture height.
        if (v.x > _mPanelClipData.z + mMiniMapTexture.width)
            v.x = _mPanelClipData.z + mMiniMapTexture.width;
        else if (v.x < _mPanelClipData.x)
            v.x = _mPanelClipData.x;

        if (v.y > _mPanelClipData.w + mMiniMapTexture.height)
            v.y = _mPanelClipData.w + mMiniMapTexture.height;
        else if (v.y < _mPanelClipData.y)
            v.y = _mPanelClipData.y;
        return v;
    }

    void CachedPanelData()
    {
        // finalClipRegion holds centre x, centre y, width and height. Example: (0, 0, 200, 100)
        // gives x=100, y=50, z=-100, w=-50.
        _mPanelClipData.x = mMaskPanel.finalClipRegion.x + mMaskPanel.finalClipRegion.z * 0.5f;
        _mPanelClipData.y = mMaskPanel.finalClipRegion.y + mMaskPanel.finalClipRegion.w * 0.5f;
        _mPanelClipData.z = mMaskPanel.finalClipRegion.x - mMaskPanel.finalClipRegion.z * 0.5f;   
        _mPanelClipData.w = mMaskPanel.finalClipRegion.y - mMaskPanel.finalClipRegion.w * 0.5f;
    }

    /// <summary>
    /// Checks run in priority order, so a hostile player shows as an enemy, and npcs that can't be
    /// talked to are hidden.
    /// </summary>
    MinimapNpcState GetNpcState(Npc npc)
    {
        if (npc.IsMainPlayer())
            return MinimapNpcState.self;
        bool isEnemy = NpcHelper.IsEnemy(Player.me.GetNpc(), npc);
        if (isEnemy)
        {
            return MinimapNpcState.enemy;
        }
        if (npc.kind == NpcKind.Player)
        {
            return MinimapNpcState.player;
        }
        if (NpcHelper.NpcCanDialog(npc))
        {
            return MinimapNpcState.npc;
        }
        return MinimapNpcState.hide;
    }

    void UpdateSpriteIcon(Transform t, MinimapNpcState state)
    {
        UISprite sprite = t.GetComponent<UISprite>();
        UpdateSpriteIcon(sprite, state);
        // Resets the rotation, because a pooled icon may keep the rotation it had as the player
        // icon.
        t.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
    }

    void UpdateSpriteIcon(UISprite s, MinimapNpcState state)
    {
        string v = "friend";
        s.depth = NPCDEPTH;
        // The sprite ends up fully opaque, or fully transparent in the hide state; the icon stays
        // active either way.
        byte alpha = 1;
        switch (state)
        {
            case MinimapNpcState.enemy: v = "enemy"; break;
            case MinimapNpcState.npc: v = "npc"; break;
            case MinimapNpcState.self:
                // The self state also lifts the sprite to the player depth, above the task and npc
                // icons.
                v = "self";
                s.depth = PLAYERDEPTH;
                break;
            case MinimapNpcState.hide:
                alpha = 0;
                break;
            default: break;
        }
        s.alpha = alpha;
        s.spriteName = v;
        s.MakePixelPerfect();
    }

    Transform GetOrCreateIcon()
    {
        Transform iconTransform = null;
        if (_mUnUseIcon.size == 0)
        {
            if (mOtherNpcIcon != null)
            {
                GameObject go = GameObject.Instantiate<GameObject>(mOtherNpcIcon);
                if (go != null)
                    iconTransform = go.transform;
                // The copy is parented next to the prefab so it shares the prefab's panel and
                // coordinate space.
                iconTransform.parent = mOtherNpcIcon.transform.parent;
                iconTransform.localScale = Vector3.one;
            }
        }
        else
        {
            // Icons reused from the pool keep their old sprite until UpdateSpriteIcon runs.
            iconTransform = _mUnUseIcon.Pop();
        }
        return iconTransform;
    }

    void CachedPlayerSprite(Npc npc, Transform trans)
    {
        UISprite sprite = trans.GetComponent<UISprite>();
        if (sprite != null)
        {
            _mOtherNpcSprites[npc] = sprite;
        }
    }

    void ReleaseTrans(Transform trans)
    {
        // Freed icons stay active but are moved far out of view rather than destroyed, so they can
        // be reused cheaply.
        trans.position = Vector3.up * 99999;
        _mUnUseIcon.Add(trans);
    }

    void OnSceneLoaded(MSG_LevelLoaded param)
    {
        // Updates only the name label; the texture and offsets are set in ReleaseAll.
        var info = LevelManager.loadMapInfo;
        if (info != null)
        {
            mMapName.text = info.name;
        }
    }

    /// <summary>
    /// Load callback with the requesting Minimap passed as arg. The texture is kept only if that
    /// window still exists and the load produced a texture; otherwise the load is released.
    /// </summary>
    static void LoadMinimapTex(Object rObj, string abName, string resName, object arg)
    {
        Texture t = rObj as Texture;
        Minimap window = arg as Minimap;
        if (window != null)
        {
            if (t != null)
            {
                window.mMiniMapTexture.mainTexture = t;
                // Recording the name lets Release return this texture later.
                window._mPreMapResName = resName;
            }
            else
            {
                ResourceManager<Texture, TextureManager>.GetInstance().Release(abName, resName, t);
                window._mPreMapResName = string.Empty;
            }
        }
        else
        {
            ResourceManager<Texture, TextureManager>.GetInstance().Release(abName, resName, t);
        }
    }
}
