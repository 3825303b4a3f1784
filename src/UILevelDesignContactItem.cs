/*
 * Displays one stage row in the level-design list and reports clicks on it. UpdateContent stores
 * the stage id and playable flag, blacks out the picture for unplayable stages and loads its icon.
 * OnClickMember either shows a level-range tip or broadcasts an MSG_SelectItem carrying the row's
 * index. Every row listens for that broadcast and keeps its highlight only when the index matches,
 * and the list window also listens and opens the stage detail.
 */
using Engine;
using UnityEngine;

public class UILevelDesignContactItem : ScrollerViewItem
{
    const string ABNAME = "textures/loading/{0}";
    public int mid;
    public bool mIsCan;
    public UILabel numSp;
    public UILabel name;
    public GameObject IsEndSp;
    public GameObject selectedObj;
    public UISprite spAction;
    public UITexture Texture;
    public UISprite icon;

    protected override void OnEnable()
    {
        base.OnEnable();
        GameMessage<MSG_SelectItem>.msgHandlers += OnSelectItem;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        GameMessage<MSG_SelectItem>.msgHandlers -= OnSelectItem;
    }
    public virtual void UpdateContent(LevelDesignData contactData,int id,bool IsEnd,bool canPlay)
    {
        mid = id;
        mIsCan = canPlay;
        // Rows are reused by the scroll view, so the highlight is cleared on every refresh.
        selectedObj.gameObject.SetActive(false);
        numSp.text = contactData.TJLevel.ToString();
        name.text = contactData.szTitle;
        IsEndSp.gameObject.SetActive(IsEnd);
        this.spAction.gameObject.SetActive(false);
        if (canPlay)
        {
            Texture.color = Color.white;
        }
        else
        {
            Texture.color = Color.black;
        }
        string strName = contactData.szBgSp;
        var resMgr = ResourceManager<Object, ManyMgrs.SimpleGeneralResMgr>.GetInstance();
        resMgr.Load(Global.GetNpcIconPath(strName), strName, OnNpcIconLoadComplete, null, false);
    }
    public virtual void OnClickMember()
    {
        // Unplayable rows clear their highlight and send nothing, so the detail panel does not
        // open.
        if (!mIsCan)
        {
            selectedObj.SetActive(false);
            UIManager.Instance.PushScreenTip("不在等級範圍，無法參加");
            return;
        }
        selectedObj.SetActive(true);
        GameMessage<MSG_SelectItem>.Call(new MSG_SelectItem
        {
            sender = this,
            selectIdx = index
        });
    }
    protected virtual void OnSelectItem(MSG_SelectItem msg)
    {
        // Only broadcasts sent by a row change the highlight, so only the row at the clicked index
        // stays lit.
        if (msg.sender as UILevelDesignContactItem)
        {
            selectedObj.SetActive(msg.selectIdx == index);
        }
    }

    private void UpdateFavor(int favor)
    {
        
    }

    private void OnNpcIconLoadComplete(Object obj, string abName, string resName, object arg)
    {
        Texture tex = obj as Texture;
        if (tex == null)
        {
            ResourceManager<Object, ManyMgrs.SimpleGeneralResMgr>.GetInstance().Release(abName, resName, obj, true);
        }
        Texture.mainTexture = tex;
        // The loaded picture is sized to 256 by 256 here.
        Texture.width = 256;
        Texture.height = 256;
    }
}
