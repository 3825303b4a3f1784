/*
 * Shows the family battle lord panel: the current lord's name, family and character model, a fixed
 * showcase model, and three reward groups. Awake loads the background, makes a hidden item
 * template and fills the static parts from FamilyBattleShowSetting. OnEnable subscribes to the
 * lord-info message and requests it, and the reply stores curLordInfo and refreshes the names and
 * lord model. OnDestroy releases both models and the background texture.
 */
using UnityEngine;
using FendeDex;

public class UIFamilyBattleShow : MonoBehaviour
{
    public UITexture bgTex;

    public UILabel mPlayerName;
    public UILabel mFamilyName;
    public UIAddModelWithEffect mPlayerModelTex;
    public GameObject viewBtn;

    public UIAddModelWithEffect mMiddleTex;



    public UIGrid RewardGrid0;
    public UIGrid RewardGrid1;
    public UIGrid RewardGrid2;


    FamilyBattleLordInfo curLordInfo;


    UIPropItem propTemplate;
    UITextureContext bgTexContent;

    private void Awake()
    {
        bgTexContent = UIHelper.LoadTex("textures/family/familybattleshowbg", "familybattleshowbg", bgTex);
        UIBase ui = UIManager.Instance.GetUIByName("UIFamily");
        // The template is hidden and is only cloned by ShowReward, so it never shows as a reward
        // itself.
        propTemplate = UIPropItemMgr.Instance.GetPropItem(ui, transform, Vector3.zero, "temp");
        propTemplate.gameObject.SetActive(false);

        // Model type 2 uses its bundle and resource names as written.
        ShowModel(mMiddleTex, 2);

        ShowReward(1, RewardGrid0);
        ShowReward(2, RewardGrid1);
        ShowReward(3, RewardGrid2);

    }


    void OnEnable()
    {
        Messenger<FamilyBattleLordInfo>.AddListener("FamilyMsg_ShowLordInfo", S2cShowLordInfo); GetInfo();
    }

    void OnDisable()
    {
        Messenger<FamilyBattleLordInfo>.RemoveListener("FamilyMsg_ShowLordInfo", S2cShowLordInfo);
    }


    void OnDestroy()
    {
        mMiddleTex.ReleaseModelAndEffect();
        mPlayerModelTex.ReleaseModelAndEffect();
        if (bgTexContent != null)
            bgTexContent.Release();
    }


    /// <summary>
    /// 收到家族霸主信息
    /// </summary>
    /// <param name="info"></param>
    public void S2cShowLordInfo(FamilyBattleLordInfo info)
    {
        // OnClickEvent also uses the stored info, to open the lord's profile.
        curLordInfo = info;
        ShowUI();
    }

    private void ShowUI()
    {
        // Without a lord name, the placeholder text shows and the view button is hidden.
        if (curLordInfo != null && !string.IsNullOrEmpty(curLordInfo.strLordName))
        {
            mPlayerName.text = curLordInfo.strLordName;
            mFamilyName.text = curLordInfo.strFamilyName;
            viewBtn.gameObject.SetActive(true);
        }
        else
        {
            mPlayerName.text = "虛位以待";
            mFamilyName.text = "-/-";
            viewBtn.gameObject.SetActive(false);
        }
        ShowModel(mPlayerModelTex);
    }


    private void ShowModel(UIAddModelWithEffect target, int nType = 1)
    {
        ModelInfo modelInfo = Singleton<FamilyBattleShowSetting>.Instance.GetModelInfo(nType);
        UIAddModelWithEffect.ModelWithEffectData mData = new UIAddModelWithEffect.ModelWithEffectData();
        if (nType == 1)
        {
            // For type 1 the names are format strings whose {0} becomes the lord's job as an
            // integer, so each job gets its own model.
            mData.ModelAbName = string.Format(modelInfo.abName, (int)curLordInfo.lordJob);
            mData.ModelResName = string.Format(modelInfo.resName, (int)curLordInfo.lordJob);
        }
        else
        {
            mData.ModelAbName = modelInfo.abName;
            mData.ModelResName = modelInfo.resName;
        }
        mData.EffectAbName = modelInfo.effectAbName;
        mData.EffectResName = modelInfo.effectResName;
        mData.EffectBindObj = modelInfo.bindObjName;
        mData.EffectBindOffset = modelInfo.bindOffset;
        // The type number is also passed as rootOffset.
        mData.rootOffset = nType;
        mData.Pos = UIAddModelWithEffect.eModelDisplayPos.familyBattleShow;

        mData.ModelTex = target.GetComponent<UITexture>();
        target.LoadModelAndEffect(mData);
    }



    private void ShowReward(int group, UIGrid mGrid)
    {
        RewardInfo info = Singleton<FamilyBattleShowSetting>.Instance.GetRewards(group);
        // Existing children are hidden before new items are added from the template.
        mGrid.ShowChildren(false);
        for (int i = 0; i < info.mItemIndex.Count; i++)
        {
            GameObject go = mGrid.AddChildFromTemplate(propTemplate.gameObject, i.ToString());
            UIPropItem item = go.GetComponent<UIPropItem>();
            item.Init(info.mItemIndex[i]);
            // Clicks go to the grid's grandparent object.
            item.FastSetClickDefault(mGrid.transform.parent.parent.gameObject);
        }
        mGrid.Reposition();
        // The grid's parent must carry a UIScrollView, which is scrolled back to its start after
        // the items are laid out.
        mGrid.transform.parent.GetComponent<UIScrollView>().ResetPosition();
    }


    public void GetInfo()
    {
        FamilyManager.Instance.GetFamilyBattleLordInfo();
    }



    public void OnClickEvent()
    {
        UIProfile.ShowProfile(curLordInfo.strLordName, true, "UIFamily");
    }
}
