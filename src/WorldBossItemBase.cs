/*
 * Drives one world boss category panel: a left list of bosses with their refresh status, and a
 * right side with the selected boss's name, level, rotatable 3D model and drop items.
 * GetFunctionType picks which boss list from WorldBossSetting is used, and mBossStateInfo supplies
 * each boss's live state. Init(UIMainGeneralItem) builds the list and selects a default boss, and
 * clicks on entries named tableBtn_<id> reselect through ShowRightById into Init(info, state). The
 * model borrows the shared UI mesh camera and ResetModle gives it back, while a pooled glow effect
 * marks high quality drops.
 */
using System.Collections.Generic;
using UnityEngine;
using Networking;

public class WorldBossItemBase : MonoBehaviour
{
    public UIMainGeneralItem leftBtnItem;
    public UIGrid leftGrid;
    public UITexture modelTex;
    public UIMainGeneralItem bossTitle;
    public UIMainGeneralItem dropDesc;
    public UIMainGeneralItem mZqMoney;
    public UIGrid itemGrid;
    public UIPropItem itemTemp;
    public UIScrollView scrollView;
    public UIMainGeneralItem btnInfo;

    /// <summary>
    /// Entry currently highlighted, whose mExtSpr acts as the selection marker.
    /// </summary>
    protected UIMainGeneralItem curSelectItem;
    protected WorldBossItemInfo mInfo;
    /// <summary>
    /// Boss states are matched by nCount against WorldBossItemInfo.index, and while this is null
    /// every lookup returns null.
    /// </summary>
    protected List<BossStateInfo> mBossStateInfo;
    /// <summary>
    /// Mesh camera viewport, field of view and local position, Euler rotation and scale (in that
    /// array order), saved in ShowModel and restored in ResetModle.
    /// </summary>
    private Rect mMeshCameraView;
    private float mMeshCameraField;
    private Vector3[] mMeshCamera = new Vector3[3];
    /// <summary>
    /// Root that holds the camera and model while shown, marked DontDestroyOnLoad so it survives
    /// scene loads until ResetModle destroys it.
    /// </summary>
    private Transform BossRoot;
    private GameObject mBossMesh;
    public RotateObj mRotateObj;

    void OnEnable()
    {
        Init();
    }

    /// <summary>
    /// Disabling the panel tears down the model and returns the mesh camera.
    /// </summary>
    void OnDisable()
    {
        UnInit();
    }

    /// <summary>
    /// The base returns None, and derived panels override it. The returned type selects the boss
    /// list and lookup table used throughout.
    /// </summary>
    public virtual eFunctionType GetFunctionType()
    {
        return eFunctionType.None;
    }

    /// <summary>
    /// 点击事件
    /// </summary>
    /// <param name="obj"></param>
    public virtual void OnClickEvent(GameObject obj)
    {
        // Entry names carry the boss id after an underscore, so tableBtn_12 selects boss 12 and
        // moves the highlight off the previous entry.
        string[] args = obj.name.Split(new char[] { '_' });

        switch (args[0])
        {
            case "tableBtn":
                if (curSelectItem != null)
                    curSelectItem.mExtSpr.gameObject.SetActive(false);

                UIMainGeneralItem uiMainGeneralItem = obj.GetComponent<UIMainGeneralItem>();
                curSelectItem = uiMainGeneralItem;
                curSelectItem.mExtSpr.gameObject.SetActive(true);
                int bossID = int.Parse(args[1]);
                ShowRightById(bossID);
                break;
        }
    }

    protected virtual void Init()
    {

    }

    protected virtual void UnInit()
    {
        ResetModle();
    }

    public virtual void Init(WorldBossItemInfo info, BossStateInfo state )
    {
        mInfo = info;
        NpcTemplate tmpl = NpcSetting.LoadNpcTemplateData(info.bossId);
        bossTitle.mDes.text = tmpl.szName;
        bossTitle.mExtLabel.text = info.bossLevel.ToString();

        ShowModel();

        dropDesc.mDes.text = info.dropDesc;
        mZqMoney.mDes.text = info.zqMoneyNum.ToString();

        // Drops are looked up by the local player's faction id.
        List<CommonMaterialData> drops = info.DropItemList[Player.me.GetNpc().factionId];
        int childCount = itemGrid.transform.childCount;
        int idx = 0;
        int curHighQualityNum = 0;
        // Grid children are reused in order, and new ones are cloned from itemTemp only when the
        // grid runs out. Leftover children are hidden below.
        for (int i = 0; i < drops.Count; i++)
        {
            UIPropItem item = null;
            if (idx < childCount)
            {
                item = itemGrid.transform.GetChild(idx++).GetComponent<UIPropItem>();
            }
            else
            {
                item = UIBase.Instantiate(itemTemp.gameObject, itemGrid.transform, "").GetComponent<UIPropItem>();
            }
            item.Init(drops[i], 3, 0, false);
            item.FastSetClickDefault(null);
            item.gameObject.SetActive(true);
            item.showCountBg(true,0);
            // Each item of WHITE_GOLD quality or better takes the next pooled effect, so
            // curHighQualityNum ends as the number of effects in use.
            if (item.mItem != null && item.mItem.info.mPropQuality >= Protocol.ItemQuality.WHITE_GOLD)
            {
                SetEffect(curHighQualityNum++, item.mIcon.transform);
            }
        }

        while (idx < childCount)
        {
            itemGrid.transform.GetChild(idx++).gameObject.SetActive(false);
        }

        // Parks effects beyond those in use so glows from a previous boss do not stay on reused
        // icons.
        ResetEffect(curHighQualityNum);
        itemGrid.Reposition();
        scrollView.ResetPosition();
    }

    protected virtual void ShowTip()
    {
        // Turns on each entry's mExtObj hint only when its boss is live and the player level lies
        // from the boss level up to 199 above it. A boss of level 100 shows the hint for players
        // of level 100 to 299.
        List<Transform> children = leftGrid.GetChildList();
        for(int i = 0; i < children.Count; i++)
        {
            UIMainGeneralItem uiMainGeneralItem = children[i].GetComponent<UIMainGeneralItem>();
            uiMainGeneralItem.mExtObj.SetActive(false);
            string[] args = children[i].name.Split(new char[] { '_' });
            // Entry names are tableBtn_<index>, so args[1] is the boss index matched below.
            int id = int.Parse(args[1]);
            List<WorldBossItemInfo> infos = Singleton<WorldBossSetting>.Instance.GetBossList(GetFunctionType());
            for(int j = 0; j < infos.Count; j++)
            {
                BossStateInfo state = GetStateInfoById(infos[j].index);
                if(infos[j].index == id && state.bLive && Player.me.GetLevel() >= infos[j].bossLevel && Player.me.GetLevel() <= infos[j].bossLevel + 199)
                {
                    uiMainGeneralItem.mExtObj.SetActive(state.bLive);
                    break;
                }
            }
        }
    }

    protected void ShowRightById(int _bossID)
    {
       
        WorldBossItemInfo info = Singleton<WorldBossSetting>.Instance.GetBossItemById(_bossID, GetFunctionType());
        BossStateInfo state = GetStateInfoById(info.index);
        Init(info, state);
    }

    protected void Init(UIMainGeneralItem selctItem)
    {
        // ShowLeft must run first, because the chosen position is used as a child index of
        // leftGrid. That only lines up because ShowLeft builds the children in list order.
        ShowLeft();
        List<WorldBossItemInfo> infos = Singleton<WorldBossSetting>.Instance.GetBossList(GetFunctionType());
        int level = Player.me.GetLevel();
        if (infos.Count <= 0)
            return;
        // 先查找当前等级最高的
        int index = 0;
        // Picks the last boss whose level the player has reached, and index stays 0 if there is
        // none. For levels 10, 20, 20, 30 with player level 25 this gives index 2.
        for (int j = infos.Count - 1; j >= 0; j--)
        {
            if (level >= infos[j].bossLevel)
            {
                index = j;
                break;
            }
        }

        //减低输出等级，所以优先输出最前面的那个
        while (index > 1 && infos[index].bossLevel == infos[index - 1].bossLevel)
        {
            // Steps back to the first boss sharing that level but not below index 1, so in the
            // example index becomes 1.
            index--;
        }

        // Then prefers a live boss. In the example, if boss 1 is dead and boss 2 is live, index
        // becomes 2.
        index = GetCurIndex(index, index);

        selctItem = leftGrid.GetChild(index).GetComponent<UIMainGeneralItem>();
        selctItem.mExtSpr.gameObject.SetActive(true);
        curSelectItem = selctItem;
        string[] args = curSelectItem.gameObject.name.Split(new char[] { '_' });
        int bossID = int.Parse(args[1]);
        ShowRightById(bossID);

    }

    private void ShowLeft()
    {
        List<WorldBossItemInfo> infos = Singleton<WorldBossSetting>.Instance.GetBossList(GetFunctionType());
        if (infos.Count <= 0)
            return;

        int i = 0;
        for (; i < infos.Count; i++)
        {
            UIMainGeneralItem child = GetItem( i, infos[i].index);
            child.mExtSpr.gameObject.SetActive(false);
            NpcTemplate tmpl = NpcSetting.LoadNpcTemplateData(infos[i].bossId);
            // Each entry relies on a child named target that holds Icon and Label children.
            Transform target = child.transform.Find("target");
            UISprite icon = target.Find("Icon").GetComponent<UISprite>();
            UILabel level = target.Find("Label").GetComponent<UILabel>();
            if (tmpl != null)
            {
                child.mExtLabel.text = tmpl.szName;
                DynamicAtlasMgr.Instance.SetUISprite(icon, tmpl.szHeadPic);
            }
            level.text = infos[i].bossLevel.ToString();
            string addSceneDes = string.Empty;
            // Only the WorldBoss category puts the map name before the refreshed text.
            if (GetFunctionType() == eFunctionType.WorldBoss)
            {
                addSceneDes = MapManager.Instance.GetMapSettingInfo(infos[i].mapId).name;
            }
            
            BossStateInfo stateInfo = GetStateInfoById(infos[i].index);
            // Live bosses show as refreshed, and the others show their next refresh time from
            // TimeString.
            if(stateInfo.bLive)
            {
                child.mDes.text = addSceneDes + " [00FF00]已刷新[-]";          
            }
            else
            {
                child.mDes.text = string.Format("[572508FF]下次刷新  [-][AC0909FF]{0}[-]", infos[i].TimeString);               
            }
        }

        // Hides entries left over from a longer list, with i continuing from where the fill loop
        // stopped.
        for(; i < leftGrid.transform.childCount; i++)
        {
            leftGrid.transform.GetChild(i).gameObject.SetActive(false);
        }

        leftGrid.Reposition();
    }

    /// <summary>
    /// Reuses the grid child at that position or clones leftBtnItem. Either way it renames the
    /// entry tableBtn_&lt;id&gt; so clicks and ShowTip can parse the id.
    /// </summary>
    private UIMainGeneralItem GetItem(int index, int nId)
    {
        UIMainGeneralItem item = null;
        if (index < leftGrid.transform.childCount)
        {
            item = leftGrid.transform.GetChild(index).GetComponent<UIMainGeneralItem>();
            item.gameObject.name = "tableBtn_" + nId;
            item.gameObject.SetActive(true);
        }
        else
        {
            item = UIBase.Instantiate(leftBtnItem.gameObject, leftGrid.transform, "tableBtn_" + nId).GetComponent<UIMainGeneralItem>();
            item.gameObject.SetActive(true);
        }
        return item;
    }

    /// <summary>
    /// If the boss at _index is dead, the first live boss among the following entries of the same
    /// level wins. Otherwise it scans downward from _index to 0 and takes the first live boss,
    /// which is _index itself when that boss is live. If no boss is live, _index is returned.
    /// </summary>
    private int GetCurIndex(int _index, int _listIndex)
    {
        int index = _index;
        List<WorldBossItemInfo> infos = Singleton<WorldBossSetting>.Instance.GetBossList(GetFunctionType());
        int checkIndex = _index;
        if (checkIndex < infos.Count)
        {
            BossStateInfo state = GetStateInfoById(infos[checkIndex].index);
            if (!state.bLive)
            {
                while (checkIndex <= infos.Count - 2 && infos[checkIndex].bossLevel == infos[checkIndex + 1].bossLevel)
                {
                    state = GetStateInfoById(infos[checkIndex + 1].index);
                    if (state.bLive)
                        return checkIndex + 1;
                    ++checkIndex;
                }
            }
        }

        for (int i = _index; i >= 0; i--)
        {
            BossStateInfo state = GetStateInfoById(infos[i].index);
            if (state.bLive)
            {
                index = i;
                break;
            }
        }
        return index;
    }

    /// <summary>
    /// Linear search by nCount that returns null when no list is set or nothing matches.
    /// </summary>
    protected BossStateInfo GetStateInfoById(int Count)
    {
        if(mBossStateInfo != null)
        {
            for (int i = 0; i < mBossStateInfo.Count; i++)
            {
                if (mBossStateInfo[i].nCount == Count)
                {
                    return mBossStateInfo[i];
                }
            }
        }
        return null;
    }

   
    private void ShowModel()
    {
        // Any previous model is torn down first so that the camera state saved below is the
        // camera's own, not the borrowed one.
        if (mBossMesh != null)
        {
            ResetModle();
        }

        if (BossRoot == null)
        {
            BossRoot = new GameObject("PetRoot").transform;
        }
        UIHelper.SetMeshCameraActive(true);
        DontDestroyOnLoad(BossRoot.gameObject);
        Camera camera = UIManager.Instance.meshcamera;
        // Saves the camera's local transform, viewport and field of view before reparenting and
        // overriding them, so ResetModle can put them back.
        mMeshCamera[0] = camera.transform.localPosition;
        mMeshCamera[1] = camera.transform.localRotation.eulerAngles;
        mMeshCamera[2] = camera.transform.localScale;
        mMeshCameraView = camera.rect;
        camera.transform.parent = BossRoot;
        mMeshCameraField = camera.fieldOfView;
        camera.fieldOfView = 60;

        if (modelTex != null)
        {
            UIHelper.RenderToTexture(camera, modelTex);
        }
        else
        {
            Debug.LogError(string.Format("No target texture found, please add UITexture component on {0} of {1}",
                mRotateObj.name, gameObject.name));
        }

        // The structure is root, then the model named by boss index, then an anchor holding the
        // AvatarMesh. ResetModle finds the mesh as the model's first child, so the anchor must
        // stay first.
        Transform modelRoot = new GameObject(mInfo.index.ToString()).transform;
        modelRoot.parent = BossRoot.transform;
        mBossMesh = modelRoot.gameObject;
        Transform sub2 = new GameObject("anchor").transform;
        sub2.parent = mBossMesh.transform;
        AvatarMesh GoodsMesh = sub2.gameObject.AddComponent<AvatarMesh>();
        GoodsMesh.updateWhenOffscreen = true;

        NpcTemplate tmpl = NpcSetting.LoadNpcTemplateData(mInfo.bossId);
        string ModelRes = tmpl.res;
        NpcTypeInfo gameInfo = NpcSetting.GetNpcTypeInfo(ModelRes);
        string skPath = string.Format("actorskeleton/{0}", gameInfo.resName.ToLower());
        string mshPath = string.Format("{0}_Mesh", gameInfo.resName);

        Vector3 scale = new Vector3(gameInfo.scaleX, gameInfo.scaleY, gameInfo.scaleZ);
        GoodsMesh.gameObject.transform.localScale = scale;

        // Camera placement comes from each boss's info, relative to BossRoot.
        camera.transform.localPosition = mInfo.m_cameraPos;
        camera.transform.localEulerAngles = mInfo.m_cameraRot;

        GoodsMesh.SetSkeletonPath(skPath, mshPath, eAssetLoadQueue.Normal);
        GoodsMesh.SetLayer(Layers.UIMesh);
        // RotateObj turns the anchor so the player can spin the model.
        mRotateObj.mTarget = sub2;
    }

    protected void ResetModle()
    {
        // Without BossRoot nothing was borrowed, so only the references are cleared.
        if (BossRoot != null)
        {
            AvatarMesh GoodsMesh = mBossMesh.transform.GetChild(0).GetComponent<AvatarMesh>();
            Animator animator = GoodsMesh.GetAnimator();
            GoodsMesh.ReleaseAll();
            if (animator)
            {
                animator.transform.localScale = Vector3.one;
            }
            Destroy(mBossMesh);
            Camera camera = UIManager.Instance.meshcamera;
            // The camera goes back under GameData's transform with its saved local values.
            // BossRoot is destroyed only after the camera has left it, so the camera is not
            // destroyed along with it.
            camera.transform.parent = GameData.Instance.transform;
            camera.transform.localPosition = mMeshCamera[0];
            camera.transform.localRotation = Quaternion.Euler(mMeshCamera[1]);
            camera.transform.localScale = mMeshCamera[2];
            camera.rect = mMeshCameraView;
            camera.fieldOfView = mMeshCameraField;
            UIHelper.SetMeshCameraActive(false);
            Destroy(BossRoot.gameObject);
        }
        BossRoot = null;
        mBossMesh = null;
   }

    #region  特效
    List<GameObject> mEffects = new List<GameObject>();
    /// <summary>
    /// Asset load callback, where rArg carries the panel instance that asked for the effect.
    /// </summary>
    private static void OnLoadEffect(UnityEngine.Object rObj, string rAssetBundleName, string rAssetName, object rArg)
    {

        WorldBossItemBase self = rArg as WorldBossItemBase;
        GameObject obj = rObj as GameObject;

        self.AddEffect(obj);
    }
    private void AddEffect(GameObject obj)
    {
        // The loaded effect is kept hidden under this panel and serves as the pool template.
        obj.transform.parent = transform;
        obj.SetActive(false);
        mEffects.Add(obj);


        // Raises every renderer under this panel, effects included, to one sorting order above the
        // scroll view panel so the glows draw over the item icons.
        Renderer[] renders = GetComponentsInChildren<Renderer>(true);
        UIPanel panel = scrollView.GetComponent<UIPanel>();
        for (int i = 0; i < renders.Length; i++)
        {
            renders[i].sortingOrder = panel.sortingOrder + 1;
        }

        // Applies effects to items already laid out. The scan stops at the first inactive child
        // because Init activates items from the front and hides the rest.
        int count = 0;
        for (int i = 0; i < itemGrid.transform.childCount; i++)
        {
            UIPropItem itemWnd = itemGrid.transform.GetChild(i).GetComponent<UIPropItem>();
            if (!itemWnd.gameObject.activeSelf)
            {
                break;
            }
            if (itemWnd.mItem != null && itemWnd.mItem.info.mPropQuality >= Protocol.ItemQuality.WHITE_GOLD)
            {
                SetEffect(count++, itemWnd.mIcon.transform);
            }
        }
        
    }

    private void SetEffect(int index, Transform parent)
    {
        // Before the first effect loads the pool is empty, so nothing is shown.
        if (mEffects.Count == 0)
        {
            return;
        }
        GameObject effect = null;
        // Past the pool's end, a copy of the first effect is cloned under the icon and pooled. For
        // example, a third glow with two pooled effects clones mEffects[0].
        if (index >= mEffects.Count)
        {
            effect = UIBase.Instantiate(mEffects[0], parent, mEffects[0].name);
            mEffects.Add(effect);
        }
        else
        {
            effect = mEffects[index];
            effect.transform.parent = parent;
            effect.SetActive(true);
        }

        // Resets the local transform so the effect sits centred on the icon.
        effect.transform.localPosition = Vector3.zero;
        effect.transform.localScale = Vector3.one;
        effect.transform.localRotation = Quaternion.identity;
    }

    private void ResetEffect(int beginIndex)
    {
        while (beginIndex < mEffects.Count)
        {
            GameObject effect = mEffects[beginIndex++];
            // Only effects not already parked are moved back under this panel and hidden.
            if (effect.transform.parent != transform)
            {
                effect.transform.parent = transform;
                effect.SetActive(false);
            }
        }
    }

    #endregion
}
