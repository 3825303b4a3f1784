/*
 * Fills a player's profile page from a ProfileInfo: name with level, faction icon, VIP badge,
 * custom titles, an equipment grid with enhancement effects, and either a read-only profile card
 * or, for the local player, the ProfileCardSetting editor. RefreshPage drives one refresh. Effect
 * templates are loaded once at Start and reapplied to the grid when the last one arrives, since
 * the grid may already be filled. The title listener is registered only while the object is
 * enabled. ClosePage releases the mesh and pooled prop items; OnDestroy releases the effects and
 * the mesh.
 */
using UnityEngine;
using Engine;
using System.Collections.Generic;
using ManyMgrs;
using Networking;


public class UIPlayerProfile : MonoBehaviour
{
    public UIProfile m_parentUI;
    public UILabel playerNameLbl;
    public UISprite factionSpr;
    public ABTitleLabel abTitle;
    public UISprite playerVip;
    public UITableEx customTab;
    public GameObject customTemp;

    public GameObject btnEdit;

    public UIInput star;
    public UIInput family;

    //UIEquip Content  Transfrom.
    public Transform mEquipPos;
	[SerializeField]
    UIEquipPosInfo[] mEquipPosInfo;
	[SerializeField]
    UIGrid mEquipGrid;

    //UIBaseInfo Profile Card Content/Editor
    [SerializeField]
	UIProfiles.ProfileCard mIntroCard;
    public ProfileCardSetting mIntroEditor;

    /// <summary>
    /// Effect templates keyed by tier index into effectNames; each template stays inactive and is
    /// only cloned.
    /// </summary>
    Dictionary<int, GameObject> mEffectPools = new Dictionary<int, GameObject>();
    /// <summary>
    /// Live effect per equipment slot, keyed by the slot transform's instance id, so a repeated
    /// call for the same tier can keep it and a different tier replaces it.
    /// </summary>
    Dictionary<int, GameObject> mEffectProject = new Dictionary<int, GameObject>();

    List<Item> mEquipItems = new List<Item>();

    static string effectABName = "starlvleffect";
    /// <summary>
    /// Ordered by tier: SetEquipEffect moves to the next entry every 20 enhancement levels.
    /// </summary>
    static string[] effectNames = new string[] {
        "qianghua-bai",
        "qianghua-lv",
        "qianghua-lan",
        "qianghua-zi",
        "qianghua-cheng",
        "qianghua-hong"
    };

    public List<Item> EquipItems
    {
        get
        {
            return mEquipItems;
        }
    }


    /// <summary>
    /// Paired with OnDisable, so the title broadcast from ProfileCardSetting only reaches an
    /// enabled page.
    /// </summary>
    void OnEnable()
    {
        Messenger<string>.AddListener("ProfileMsg_UpdateCustomTitle", UpdateCustomTitle);
    }

    void Start()
    {
        loadEffect();
    }

    void OnDestroy()
    {
        releaseEffect();
        releaseMesh();
    }

    void OnDisable()
    {
        Messenger<string>.RemoveListener("ProfileMsg_UpdateCustomTitle", UpdateCustomTitle);
    }

    #region RefreshUI

    public void OnClickEvent(string strName)
    {
        string[] sNames = strName.Split('_');
        switch (sNames[0])
        {
            case "edit":
                OpenEditPage(true);
                break;
        }
    }

    /// <summary>
    /// Unsaved edits count only while the editor is the active view.
    /// </summary>
    public bool IsDirty()
    {
        return mIntroEditor.gameObject.activeSelf && mIntroEditor.IsDirty();
    }

    /// <summary>
    /// Builds the mesh and equipment first, then the card data and titles, and shows the page last.
    /// </summary>
    public void RefreshPage(ProfileInfo info)
    {
        CreateMesh(info);
        RefreshEquipItem(info);
        //刷新注释
        UpdateProfileCard(info);
        UpdateCustomTitle(info.realData.szLabel);
        abTitle.UpdateABTitle(info.baseData.title);

        gameObject.SetActive(true);
    }

    /// <summary>
    /// Splits the title string with the two delimiter sets and hides all previous entries. It then
    /// adds one child per parsed entry, named by its index, with its background fitted to the label
    /// text.
    /// </summary>
    void UpdateCustomTitle(string msg)
    {
        var arr = UIHelper.ParseCustomTitle(msg, "~!@#$%", "^&*%!");
        customTab.ShowChildren(false);
        for (int i = 0; i < arr.Count; i++)
        {
            GameObject child = customTab.AddChildFromTemplate(customTemp, i.ToString());
            UIMainGeneralItem item = child.GetComponent<UIMainGeneralItem>();
            item.mDes.text = arr[i].Content;
            UIHelper.FixedBgSizeByLabel(item.mDes, item.mIcon, new Vector2(35,20));
            child.SetActive(true);
        }
        customTab.repositionNow = true;
    }

    /// <summary>
    /// 关掉资料界面
    /// </summary>
    public void ClosePage()
    {
        // Hides the page and both card views, then returns the prop items owned by the UIProfile
        // screen to UIPropItemMgr; if that screen is not found, the items are left in place.
        gameObject.SetActive(false);
        releaseMesh();
        mIntroCard.gameObject.SetActive(false);
        mIntroEditor.gameObject.SetActive(false);
        UIBase ui = UIManager.Instance.GetUIByName("UIProfile");
        if (ui != null)
        {
            UIProfile zhuJueUI = ui as UIProfile;

            if (UIPropItemMgr.Instance)
                UIPropItemMgr.Instance.ReleaseAll(zhuJueUI);
        }
    }

    /// <summary>
    /// 更新个人清单
    /// </summary>
    void UpdateProfileCard(ProfileInfo info)
    {
        // Without real data, the card keeps the defaults of a new ProfileCardData and
        // hasProfileData stays false, which makes the editor fall back to its default year and
        // province.
        UIProfiles.ProfileCardData data = new UIProfiles.ProfileCardData();
        if (info.bHaveRealData != 0)
        {
            data.descContent = info.realData.szComment;
            if (!string.IsNullOrEmpty(info.realData.szBirth))
            {
                // Birth is stored as year-month-day: 1990-3-7 gives year 1990, month 3, day 7.
                var arr = info.realData.szBirth.Split('-');
                data.year = int.Parse(arr[0]);
                data.month = int.Parse(arr[1]);
                data.day = int.Parse(arr[2]);
            }
            data.sex = info.realData.nSex;
            data.cityCode = info.realData.nCityCode;
            // The helper splits the stored city code into province and city ids for the location
            // editors.
            uint[] cityArr =  UIProfiles.UIProfileHelper.ParseCityCode(data.cityCode);
            data.provinceId = cityArr[0];
            data.cityId = cityArr[1];
            data.hasProfileData = true;
        }
        data.playerName = info.szPlayerName;
        // The title is copied even when there is no real data.
        data.customTitle = info.realData.szLabel;

        playerNameLbl.text = string.Format("{0}  {1}級", info.szPlayerName, info.baseData.level);
        factionSpr.spriteName = UIHelper.GetJobSmallIcon(info.baseData.faction);
        if (info.baseData.vip > 0)
        {
            playerVip.gameObject.SetActive(true);
            playerVip.atlas = playerNameLbl.bitmapFont.mEmotionFont.atlas;
            playerVip.spriteName = string.Format("v{0}", info.baseData.vip);
            playerVip.MakePixelPerfect();
        }
        else
        {
            playerVip.gameObject.SetActive(false);
        }

        mIntroCard.UpdateShow(data);
        mIntroEditor.UpdateShow(data);
        // Only the local player's own profile, matched by name, opens the editor; all other
        // profiles show the card.
        if (info.szPlayerName.Equals(Player.me.GetNpc().name))
        {
            OpenEditPage(true);
        }
        else
        {
            OpenEditPage(false);
        }

        if (data.hasProfileData == true)
        {
            family.value = info.baseData.szKinName;
        }
        else
        {
            // Clears both fields; star is set again just below.
            family.value = star.value = string.Empty;
        }

        // A year of 1 uses star name 0 instead of deriving a sign from month and day.
        if (data.year == 1)
        {
            star.value = UIProfiles.UIProfileHelper.GetStarName(0);
        }
        else
        {
            star.value = UIProfiles.UIProfileHelper.GetStarName((uint)UIProfiles.UIProfileHelper.ParseStarIndex(data.month, data.day));
        }
    }

    /// <summary>
    /// Shows exactly one of the card and the editor.
    /// </summary>
    void OpenEditPage(bool open)
    {
        mIntroCard.gameObject.SetActive(!open);
        mIntroEditor.gameObject.SetActive(open);
    }

    #region 3DMesh
    AvatarMesh _playerMesh;
    /// <summary>
    /// With null data nothing is released, and the current mesh, which may be null, is returned.
    /// </summary>
    AvatarMesh CreateMesh(ProfileInfo data)
    {
        if (data != null)
        {
            // A new mesh object is made on every refresh; the previous one is released first.
            releaseMesh();
            GameObject meshContain = new GameObject("AvatarMesh");
            _playerMesh = meshContain.AddComponent<AvatarMesh>();
            _playerMesh.SetLayer(Layers.Npc);
            _playerMesh.updateWhenOffscreen = true;
        }
        return _playerMesh;
    }

    /// <summary>
    /// Can be called when no mesh exists; it then only clears the field.
    /// </summary>
    void releaseMesh()
    {
        if (_playerMesh)
        {
            Destroy(_playerMesh.gameObject);
        }
        _playerMesh = null;
    }
    #endregion

    #region EquipItem

    /// <summary>
    /// Rebuilds every slot listed in mEquipPosInfo. Each slot gets a prop item from UIPropItemMgr
    /// at the position of the matching child of mEquipPos. The equipment entry is looked up by the
    /// slot's mEquipPos value, not by the loop index.
    /// </summary>
    void RefreshEquipItem(ProfileInfo data)
    {
        mEquipItems.Clear();
        for (int i = 0, length = mEquipPosInfo.Length; i < length; i++)
        {
            int posIndex = (int)mEquipPosInfo[i].mEquipPos;

            // Slots are only built while the UIProfile screen exists.
            UIBase uiBase  = UIManager.Instance.GetUIByName("UIProfile");
            if(uiBase != null)
            {
                UIProfile zhuJueUI = uiBase as UIProfile;

                UIPropItem newItem = UIPropItemMgr.Instance.GetPropItem(zhuJueUI,mEquipGrid.transform, mEquipPos.GetChild(i).localPosition, string.Empty, "NGUI");
                SpringPosition sp = newItem.GetComponent<SpringPosition>();
                // Disabling SpringPosition keeps the item at the position it was placed at.
                if (sp) sp.enabled = false;

                VIEWITEMINFO viewItem = data.sEquip.asInfo[posIndex];
                // Slots default to the name equipment_0, which SetEquipEffect() skips; a real item
                // renames the slot equipment_ with its id.
                newItem.name = "equipment_0";
                newItem.FastSetClickDefault();
                if (viewItem.dwID != 0)
                {
                    Item equip = Item.CreateItem(data.sEquip.asInfo[posIndex]);

					if(equip != null)
					{
						uint realID = equip.id;
						
						if (realID > 0)
						{
							newItem.Init(equip);
							newItem.name = string.Format("equipment_{0}", realID);
							SetEquipEffect(newItem.transform, equip.enhance);
							mEquipItems.Add(equip);
							// continue skips the default icon below. Every other case (empty
							// entry, null CreateItem result or id 0) shows the slot's default icon
							// with tier 0, which removes any existing effect.
							continue;
						}
					}
                }

                newItem.Init(mEquipPosInfo[i].mDefaultIconString, UIManager.ms_uicommon_atlas);
                SetEquipEffect(newItem.transform, 0);
            }
        }
    }

    void loadEffect()
    {
        // Loads only while the pool is empty, so a later call does nothing once loading has added
        // templates.
        if (mEffectPools.Count == 0)
        {
            string abName = Global.getUIEffectPath(effectABName);
            for (int i = 0; i < effectNames.Length; i++)
            {
                ResourceManager<UnityEngine.Object, ManyMgrs.SimpleGeneralResMgr>.GetInstance().LoadEffect(m_parentUI, abName, effectNames[i], EffectResourceLoadCallback, this);
            }
        }
    }

    static void EffectResourceLoadCallback(Object obj, string abName, string resName, object arg)
    {
        // Static because it is handed to the loader; the page comes back through arg. A result
        // that arrives after the page is gone, or that is not a GameObject, is destroyed.
        UIPlayerProfile page = (UIPlayerProfile)arg;
        GameObject go = obj as GameObject;
        if (page && go)
        {
            for (int i = 0; i < effectNames.Length; i++)
            {
                if (effectNames[i].Equals(resName))
                {
                    GameObject old = null;
                    // A repeated load for the same name destroys the older template and replaces
                    // it.
                    if (page.mEffectPools.TryGetValue(i, out old))
                    {
                        if (old)
                        {
                            Destroy(old);
                        }
                    }
                    page.mEffectPools[i] = go;
                    go.SetActive(false);
                }
            }

            // Once every tier is pooled, effects are applied to slots that were built before
            // loading finished.
            if (page.mEffectPools.Count == effectNames.Length)
            {
                page.SetEquipEffect();
            }
        }
        else
        {
            if (obj)
            {
                Destroy(obj);
            }
        }
    }

    void SetEquipEffect()
    {
        // Walks at most the first 8 grid children and reads each item id from the name
        // equipment_{id}. Slots with id 0 are skipped, and ids that ItemManager no longer finds
        // get tier 0.
        for (int i = 0; i < 8; i++)
        {
            if (i < mEquipGrid.transform.childCount)
            {
                Transform child = mEquipGrid.transform.GetChild(i);
                string[] nameArr = (child.name.Split('_'));
                int itemId = int.Parse(nameArr[1]);
                if (itemId > 0)
                {
                    Item item = ItemManager.instance.GetItemByID((uint)itemId);
                    if (item != null)
                    {
                        SetEquipEffect(child, item.enhance);
                    }
                    else
                    {
                        SetEquipEffect(child, 0);
                    }
                }
            }
        }
    }

    void SetEquipEffect(Transform parent, int lvl)
    {
        // Maps enhancement to a pool index: level/20, capped at the tier count, minus one. For
        // example, 45 gives 2, then 1. A level of 19 or less gives -1, which has no template, so
        // any existing effect is removed and none is added. A level of 200 gives 10, capped to 6,
        // giving index 5.
        lvl /= 20;
        if (lvl >= effectNames.Length)
        {
            lvl = effectNames.Length;
        }
        lvl--;

        int parentId = parent.GetInstanceID();
        GameObject dest = null;
        if (mEffectProject.TryGetValue(parentId, out dest) && dest)
        {
            // An effect already at this tier is kept; a different one is destroyed before the new
            // one is made.
            if (dest.name.Equals(string.Format("ef_{0}", lvl)))
            {
                return;
            }
            else
            {
                Destroy(dest);
            }
        }
        if (mEffectPools.ContainsKey(lvl))
        {
            GameObject effect = Instantiate(mEffectPools[lvl]);
            effect.SetActive(true);
            effect.transform.parent = parent;
            effect.transform.localPosition = Vector3.zero;
            // Parented under the slot at its origin with a sixfold scale.
            effect.transform.localScale = Vector3.one * 6;
            mEffectProject[parentId] = effect;

            Renderer[] renders = effect.GetComponentsInChildren<Renderer>(true);
            UIPanel zhuUI = NGUITools.FindInParents<UIPanel>(parent);
            // Renderers are set one above the enclosing UIPanel's sorting order so they draw over
            // that panel.
            for (int i = 0; i < renders.Length; i++)
                renders[i].sortingOrder = zhuUI.sortingOrder + 1;
            effect.name = string.Format("ef_{0}", lvl);
        }
    }

    /// <summary>
    /// Destroys all pooled templates and any live slot effects still present; the dictionaries
    /// themselves are not cleared.
    /// </summary>
    void releaseEffect()
    {
        var poolIter = mEffectPools.GetEnumerator();
        while (poolIter.MoveNext())
        {
            Destroy(poolIter.Current.Value);
        }
        var effectIter = mEffectProject.GetEnumerator();
        while (effectIter.MoveNext())
        {
            if (effectIter.Current.Value)
            {
                Destroy(effectIter.Current.Value);
            }
        }
    }

    #endregion

    #endregion
}
