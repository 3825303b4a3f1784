/*
 * Holds the player's display and camera preferences in one lazily created shared instance. Fields
 * start at their built-in defaults, and InitData then replaces them with values from any matching
 * PlayerPrefs keys.
 */
using UnityEngine;

/// <summary>
/// 玩家设置
/// </summary>
public class IndividualSetData
{
    /// <summary>
    /// The shared instance, created and loaded on the first read of Instance.
    /// </summary>
    static IndividualSetData m_instance;

    public int m_freeAngleState = 1;            //0-开，1-关
    public int m_displayPetState = 1;           //0-开，1-关
    public int m_displayBattleEffectState = 1;  //0-开，1-关
    public int m_hidePlayerNameState = 0;       //0-显，1-隐藏
    public int m_atkNearTargetState = 0;        //打开 1-点怪不攻击
    public int m_battleCameraFollowState = 1;   //0-开，1-关

    public static IndividualSetData Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new IndividualSetData();
                // m_instance is assigned before InitData runs, so the Instance reads inside
                // InitData return this same object and do not re-enter the creation branch.
                m_instance.InitData();
            }

            return m_instance;
        }
    }

    /// <summary>
    /// Only keys already present in PlayerPrefs override a field. A missing key keeps the default,
    /// so on a fresh install m_freeAngleState stays 1. The key LockMapCamera is the one that feeds
    /// m_freeAngleState.
    /// </summary>
    public void InitData()
    {
        //位置锁定
        if (PlayerPrefs.HasKey("LockMapCamera"))
        {
            Instance.m_freeAngleState = PlayerPrefs.GetInt("LockMapCamera");
        }

        //是否显示宠物        
        if (PlayerPrefs.HasKey("DisplayPetState"))
        {
            Instance.m_displayPetState = PlayerPrefs.GetInt("DisplayPetState");
        }

        //强攻技能播放特效
        if (PlayerPrefs.HasKey("DisplayBattleEffectState"))
        {
            Instance.m_displayBattleEffectState = PlayerPrefs.GetInt("DisplayBattleEffectState");
        }

        //屏蔽玩家
        if (PlayerPrefs.HasKey("HidePlayerNameState"))
        {
            Instance.m_hidePlayerNameState = PlayerPrefs.GetInt("HidePlayerNameState");
        }

        //攻击最近目标
        if (PlayerPrefs.HasKey("AtkNearTargetState"))
        {
            Instance.m_atkNearTargetState = 0;
        }

        if(PlayerPrefs.HasKey("BattleCameraFollowState"))
        {
            Instance.m_battleCameraFollowState = PlayerPrefs.GetInt("BattleCameraFollowState");
        }
        else
        {
            m_atkNearTargetState = 0;
        }
    }
}
