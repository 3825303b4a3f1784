/*
 * Drives a target panel for an NPC: it shows the level, tints the blood bar by hostility, and
 * keeps a grid of pooled icons in step with the NPC's skill-driven states and its special control
 * states. Show lazily sets up the pool on first use, then rebuilds icons on every call. Hide(true)
 * parks the panel off screen and starts a timer, and FixedUpdate deactivates it five seconds
 * later. The boss subclass keeps its bar colours and hides or restores the telescopic panel as it
 * is enabled or disabled.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class UITargetNpc : MonoBehaviour
{
    public UIMainGeneralItem mTarget;
    public UIMainGeneralItem mRedBar;
    public UILabel mTargLevelLabel;
    public UISprite mTargetHeadBg;
    public float mHideTime = 0.0f;
    public UIGrid mGrid;
    public GameObject mBuffTemp;
    /// <summary>
    /// Keys of npc.dicStates that currently have an icon, in insertion order; kept in step with
    /// mBuffDict.
    /// </summary>
    List<int> sklIdList = new List<int>();
    Dictionary<int, UIMainGeneralItem> mBuffDict = new Dictionary<int, UIMainGeneralItem>();
    //状态ICON
    private Dictionary<NPC_STATE, UIMainGeneralItem> _mDeBuffIconDict = new Dictionary<NPC_STATE, UIMainGeneralItem>();
    //持续性控制id数组
    private NPC_STATE[] _mDeBuffStateList = null;
    /// <summary>
    /// One pool serves both skill-state icons and special-state icons, so every icon goes back here
    /// on removal.
    /// </summary>
    private ItemObjectPool<UIMainGeneralItem> _mIconPool = null;
    private bool _mInit = false; 
    public Vector3 mPos = new Vector3(0, 0, 0);
    public virtual void OnEnable()
    {

    }

    public virtual void OnDisable()
    { 

    }

    void Init()
    {
        // Runs only once, so later Show calls reuse the same pool and slot array.
        if (_mInit == false)
        {
            _mIconPool = new ItemObjectPool<UIMainGeneralItem>(mBuffTemp, mGrid.transform, 3);
            int count = 20;
            // Twenty slots, one per NPC_STATE value cast from index 0 to 19.
            _mDeBuffStateList = new NPC_STATE[count];
            for (int i = 0; i < count; ++i)
            {
                _mDeBuffStateList[i] = NPC_STATE.emSTATE_INVALID;
            }
            _mInit = true;
        }
    }

    public void SetPos()
    {
        // Captures the resting position that Hide(false) restores after the panel was parked off
        // screen.
        mPos = gameObject.transform.localPosition;
    }

    public void Show(Npc npc)
    {
        Init();
        if (npc != null)
        {
            mTargLevelLabel.text = npc.level.ToString();
            SetBloodBarColor(npc);
            InitAllBuffIcon(npc);
        }
    }

    void FixedUpdate()
    {
        if (mHideTime > 0 && (Time.time - mHideTime) > 5.0f)
        {
            gameObject.SetActive(false);
            mHideTime = 0;
        }
    }

    public virtual void Hide(bool hide)
    {
        if (hide == false)
        {
            mHideTime = 0;
            transform.localPosition = mPos;
            if (gameObject.activeSelf == false)
            {
                gameObject.SetActive(true);
            }
        }
        else
        {
            if (gameObject.activeSelf)
                gameObject.transform.localPosition = new Vector3(0, 5000, 0);
            
            // Repeated Hide(true) calls do not restart the countdown.
            if (mHideTime == 0)
                mHideTime = Time.time;
        }
    }

    /// <summary>
    /// Reconciles icons in three passes: it drops skill states the NPC no longer has, adds or
    /// updates the current ones, then syncs the special states. The grid is repositioned only when
    /// an icon was added.
    /// </summary>
    void InitAllBuffIcon(Npc npc)
    {
        if (npc != null)
        {
            int i = 0;
            int skId = 0;
            for (i = 0; i < sklIdList.Count; i++)
            {
                skId = sklIdList[i];
                if (npc.dicStates.ContainsKey(skId) == false)
                {
                    sklIdList.RemoveAt(i);
                    // Stepping back after RemoveAt keeps the loop from skipping the element that
                    // shifted into slot i.
                    i--;
                    _mIconPool.Release(mBuffDict[skId], true);
                    mBuffDict.Remove(skId);
                }
            }
            UIMainGeneralItem item = null;
            bool isChange = false;
            foreach (KeyValuePair<int, StateNode> ss in npc.dicStates)
            {
                if (sklIdList.Contains(ss.Key))
                {
                    item = mBuffDict[ss.Key];
                }
                else
                {
                    item = null;
                    // A state whose skill cannot be resolved gets no icon and is not tracked, so
                    // the lookup is tried again on the next Show.
                    FightSkill sk = FightSkillManager.instance.GetSkill(ss.Value.skillId, 1, null);
                    if (sk != null)
                    {
                        item = _mIconPool.Get(true);
                        DynamicAtlasMgr.Instance.SetUISprite(item.mIcon, sk.GetSkillIcon(), null);
                        sklIdList.Add(ss.Key);
                        mBuffDict[ss.Key] = item;
                        isChange = true;
                        if (item.gameObject.activeSelf == false)
                            item.gameObject.SetActive(true);
                    }
                }
                if (null != item)
                    item.mExtSpr.fillAmount = (ss.Value.totalTime - ss.Value.leftTime) / ss.Value.totalTime;
            }
            item = null;
            int j = 0;
            // arrStates is indexed with the same j as the twenty slots, so it must hold at least
            // twenty entries.
            NpcAttribGroupState[] npcAState = npc.arrStates;
            SpecialState state = null;
            NPC_STATE key;
            for (j = 0; j < _mDeBuffStateList.Length; j++)
            {
                key = (NPC_STATE)j;
                state = SpecialStateMgr.Instance.GetState(key);
                // Only states that define a head icon are shown. Other states are left untouched,
                // even if an icon for them exists.
                if (state != null && state.HasHeadIcon())
                {
                    if (npcAState[j].GetRestTime() > 0)
                    {
                        //当前的状态不为空,表示该状态对应的ICON已经加载
                        if (_mDeBuffStateList[j] == NPC_STATE.emSTATE_INVALID)
                        {
                            _mDeBuffStateList[j] = key;
                        }
                        if (_mDeBuffIconDict.ContainsKey(key))
                        {
                            item = _mDeBuffIconDict[key];
                        }
                        else
                        {
                            item = _mIconPool.Get(true);
                            _mDeBuffIconDict[key] = item;
                            if (item.gameObject.activeSelf == false)
                                item.gameObject.SetActive(true);
                            isChange = true;
                        }
                        // The sprite is set again on every update, for existing icons as well as
                        // new ones.
                        DynamicAtlasMgr.Instance.SetUISprite(item.mIcon, state.GetHeadIcon(), UIManager.ms_uicommon_atlas);
                        // Unlike skill states, this fill is the remaining fraction: rest 3 of
                        // total 12 gives 0.25.
                        item.mExtSpr.fillAmount = npcAState[j].GetRestTime() / npcAState[j].GetTotalTime();
                    }
                    else
                    {
                        if (_mDeBuffIconDict.ContainsKey(key))
                        {
                            _mIconPool.Release(_mDeBuffIconDict[key], true);
                            _mDeBuffIconDict.Remove(key);
                        }
                        if (_mDeBuffStateList[j] != NPC_STATE.emSTATE_INVALID)
                        {
                            _mDeBuffStateList[j] = NPC_STATE.emSTATE_INVALID;
                        }
                    }
                }
            }
            if (isChange)
                mGrid.repositionNow = true;
        }
    }

    //根据npc是否是玩家敌人设置血条颜色
    protected virtual void SetBloodBarColor(Npc npc)
    {
        bool isEnemy = NpcHelper.IsEnemy(Player.me.GetNpc(), npc);
        // The sprite name picks the bar colour: one for enemies and another for everyone else.
        string colorName = isEnemy ? "zjm_48" : "zjm_63";

        mRedBar.mExtSpr.spriteName = mRedBar.mIcon.spriteName = colorName;
        mRedBar.mExtObj.GetComponent<UISprite>().spriteName = "zjm_47";
        if (mTargetHeadBg)
            mTargetHeadBg.color = isEnemy ? new Color (1f, 0.5f, 0.5f) : Color.white;
    }
}

public class UIBossTargetNpc : UITargetNpc
{
    public UIMainGeneralItem mBossNextBloodBar;
    /// <summary>
    /// An empty override leaves the boss bar sprites as they were set up.
    /// </summary>
    protected override void SetBloodBarColor(Npc npc)
    {
    }

    public override void OnDisable()
    {
        if (TelescopicPanelItem.Instance != null)
            TelescopicPanelItem.Instance.HideAll(false);
    }
    public override void OnEnable()
    {
        if (TelescopicPanelItem.Instance != null)
            TelescopicPanelItem.Instance.HideAll(true);
    }
}
