/*
 * Shows the detail popup for one system-unlock entry. It fills the description and the award items
 * for the player's faction into the grid. It shows either the unlock condition or a complete
 * button. It loads the entry's background texture asynchronously from a bundle path built from the
 * texture name. Close hides the popup, returns the award items to UIPropItemMgr and releases the
 * texture. While enabled, the popup also closes on the "Key_CloseAllUI" message.
 */
using UnityEngine;
using System.Collections.Generic;

public class UISystemDetails : MonoBehaviour
{
    /// <summary>
    /// The bundle path is the texture name placed in this pattern. Release calls rebuild it from
    /// the loaded texture's name, so a texture's name must match its bundle entry.
    /// </summary>
    private const string TEXTUREAB = "textures/sysopen/{0}";

    [SerializeField]
    private UITexture bgTexture;
    [SerializeField]
    private UILabel conditionLabel;
    [SerializeField]
    private UILabel sysContent;
    [SerializeField]
    private UIGrid grid;
    [SerializeField]
    private UISystemOpen system;
    [SerializeField]
    private UILabel sysNameLabel;
    [SerializeField]
    private GameObject completeBtn;

    void LoadTexture(OpenSystemManager.SystemItem item)
    {
        // An empty name keeps whatever is loaded. The same name as the current texture skips
        // reloading.
        if (string.IsNullOrEmpty(item.sysBgTexutre))
        {
            return;
        }
        if (bgTexture.mainTexture != null)
        {
            if (item.sysBgTexutre.Equals(bgTexture.mainTexture.name))
            {
                return;
            }
        }
        ResourceManager<Texture, ManyMgrs.TextureManager>.GetInstance().Load(string.Format(TEXTUREAB, item.sysBgTexutre), item.sysBgTexutre, OnLoadedTexture, this);
    }

    /// <summary>
    /// The callback is static and receives the panel through arg. If the panel is gone or nothing
    /// loaded, the result is released. Otherwise the previous texture is released before the new
    /// one is assigned.
    /// </summary>
    private static void OnLoadedTexture(Object rObj, string abName, string resName, object arg)
    {
        Texture texture = rObj as Texture;
        UISystemDetails sysDetail = arg as UISystemDetails;
        if (null != sysDetail)
        {
            if (null != texture)
            {
                Texture preTexture = sysDetail.bgTexture.mainTexture;
                sysDetail.bgTexture.mainTexture = null;
                if (null != preTexture)
                {
                    ResourceManager<Texture, ManyMgrs.TextureManager>.GetInstance().Release(string.Format(TEXTUREAB,preTexture.name),preTexture.name, preTexture);
                }
                sysDetail.bgTexture.mainTexture = texture;
            }
            else
            {
                ResourceManager<Texture, ManyMgrs.TextureManager>.GetInstance().Release(abName, resName, texture);
            }
        }
        else
        {
            ResourceManager<Texture, ManyMgrs.TextureManager>.GetInstance().Release(abName, resName, texture);
        }
    }

    private static void ReleaseBgTextures(UISystemDetails sysDetail)
    {
    }

    public void Show(OpenSystemManager.SystemItem item, bool compelte)
    {
        
        sysContent.text = item.sysDetailContent;
        List<CommonMaterialData> tempAwards; 
        // Awards are keyed by faction id, so a faction with no entry shows no items.
        if (item.awards != null && item.awards.TryGetValue(Player.me.GetFactionId(), out tempAwards))
        {
            for (var i = 0; i < tempAwards.Count; i++)
            {
                var prop = UIPropItemMgr.Instance.GetPropItem(UIManager.Instance.mUIMain, grid.transform, Vector3.zero);
                prop.Init(tempAwards[i], 3u, 0, false);
                if (null != prop.mItem)
                {
                    prop.mPropName.text = ItemManager.GetColorStr(prop.mItem.info.szName, prop.mItem.info.mPropQuality);
                }
                prop.FastSetClickDefault(null);
            }
        }
        grid.repositionNow = true;
        // The condition text is written only for incomplete entries. For complete entries the
        // label is hidden and the complete button shown instead.
        if (!compelte)
        {
            conditionLabel.text = item.conditionDesc;
        }
        
        completeBtn.SetActive(compelte);
        conditionLabel.gameObject.SetActive(!compelte);
        sysNameLabel.text = OpenSystemManager.Instance.GetSysName(item.sysId);
        LoadTexture(item);
        gameObject.SetActive(true);
    }

    public void Close()
    {
        gameObject.SetActive(false);
        // Each child prop item in the grid is handed back to UIPropItemMgr from the main UI.
        for (var i = 0; i < grid.transform.childCount; i++)
        {
            UIPropItemMgr.Instance.Release(UIManager.Instance.mUIMain, grid.transform.GetChild(i).GetComponent<UIPropItem>());
        }
        Texture preTexture = bgTexture.mainTexture;
        bgTexture.mainTexture = null;
        if (null != preTexture)
        {
            ResourceManager<Texture, ManyMgrs.TextureManager>.GetInstance().Release(string.Format(TEXTUREAB, preTexture.name), preTexture.name, preTexture);
        }
    }

    void OnEnable()
    {
        Messenger.AddListener("Key_CloseAllUI", Close);
    }

    void OnDisable()
    {
        Messenger.RemoveListener("Key_CloseAllUI", Close);
    }
}
