/*
 * Fills a panel of labels with attribute information for a given faction id, in one of two modes
 * that share mObjUI. ShowPotentialTips shows the recommended point ratio from AutoPropertyDataMgr,
 * the player's four current base attributes and derived combat values. ShowAddPitchTips shows what
 * one point of each attribute yields for that faction, according to PlayerSetting. Each show
 * method activates its own root and hides the other, and Close hides all three objects.
 */
using UnityEngine;

public class UIPotentialTips : MonoBehaviour
{
    public GameObject root;        //显示加点的Root;
    public GameObject rootJob;     //显示加点的Root;
    public UILabel mLaJob;

    public GameObject mObjUI;
    public UILabel mLaLiliangPotential;      //力量百分比
    public UILabel mLaMinJiePotential;       //敏捷百分比
    public UILabel mLaTiZhiPotential;        //体质百分比
    public UILabel mLaLingQiaoPotential;      //灵巧百分比

    public UILabel mLaLiliang;      //力量
    public UILabel mLaMinJie;       //敏捷
    public UILabel mLaTiZhi;        //体质
    public UILabel mLaLingQiao;     //灵巧

    public UILabel m_physicsDamage;      //攻击力
    public UILabel m_currentLifeMax;    //生命
    public UILabel m_Miss;              // 命中（是攻击）
    public UILabel m_Dodge;              //防御(是闪避)
    public UILabel m_DeadlyStrike;       //致命    L是暴击
    public UILabel m_Tenacity;           //韧性
    public UILabel m_jinkang;           //金抗
    public UILabel m_mukang;            //木抗
    public UILabel m_shuikang;         //水抗
    public UILabel m_huokang;           //火抗
    public UILabel m_tukang;            //土抗

    public UILabel mADDLaLiliang;       //攻击
    public UILabel mADDLaMinJie;       //闪避
    public UILabel mADDLaTiZhi;        //体力
    public UILabel mADDLaLingQiao;     //灵巧

    public void ShowPotentialTips(int nFactionId)
    {
        mObjUI.SetActive(true);
        root.SetActive(true);
        rootJob.SetActive(false);

        // The faction id is cast to byte for the name lookup, as in every PlayerSetting call
        // below.
        mLaJob.text = string.Format("您的職業是{0}推薦加點比例為：",FactionSetting.Instance.GetFactionName((byte) nFactionId));
        AutoPropertyData data = AutoPropertyDataMgr.Get(nFactionId);
        // With no data for the faction, the job header is already set but every number label keeps
        // whatever it showed before.
        if (null == data)
        {
            return;
        }
        mLaLiliangPotential.text = data.nStrength.ToString();           
        mLaMinJiePotential.text =  data.nDexterity.ToString();                  
        mLaTiZhiPotential.text = data.nVitality.ToString();            
        mLaLingQiaoPotential.text = data.nEnergy.ToString();

        mLaLiliang.text =  Player.me.curStrength.ToString();
        mLaMinJie.text = Player.me.curDexterity.ToString();
        mLaTiZhi.text = Player.me.curVitality.ToString();
        mLaLingQiao.text = Player.me.curEnergy.ToString();

        Npc npc = Player.me.GetNpc();
		// The local deadlyStrike holds the attack total shown in m_physicsDamage: base physics
		// damage slot 0, plus current added physics damage, plus weapon base damage trim, plus
		// GetSeriesDamage; for example 100 + 20 + 5 + 15 shows 140.
		int deadlyStrike = npc.physicsDamage.value[0] + Player.me.GetNpc().currentAddPhysicsDamage 
			+ Player.me.GetNpc().weaponBaseDamageTrim + GetSeriesDamage();
        m_physicsDamage.text = deadlyStrike.ToString();
        m_currentLifeMax.text = npc.currentLifeMax.ToString();
        m_Miss.text = npc.currentAttackRating.ToString();                       // 命中（是攻击）
        m_Dodge.text = npc.currentDefend.ToString();                            //防御(是闪避)  
        // Both the critical and the tenacity label read entry 0 of npc.deadlyStrike.
        m_DeadlyStrike.text = npc.deadlyStrike[0].nCurrentDeadlyStrike.ToString();
        m_Tenacity.text = npc.deadlyStrike[0].nDefenceDeadlyStrike.ToString();
        // Each resist label reads the current resist of one arrDamages slot, indexed by casting a
        // DAMAGE_TYPE value to int.
        m_jinkang.text = npc.arrDamages[(int)DAMAGE_TYPE.damage_gold].GetCurResist().ToString();
        m_mukang.text = npc.arrDamages[(int)DAMAGE_TYPE.damage_wood].GetCurResist().ToString();
        m_shuikang.text = npc.arrDamages[(int)DAMAGE_TYPE.damage_cold].GetCurResist().ToString();                            
        m_huokang.text = npc.arrDamages[(int)DAMAGE_TYPE.damage_fire].GetCurResist().ToString();
        m_tukang.text = npc.arrDamages[(int)DAMAGE_TYPE.damage_light].GetCurResist().ToString();
    }

    public void ShowAddPitchTips(int nFactionId,string num)
    {
        mObjUI.SetActive(true);
        rootJob.SetActive(true);
        root.SetActive(false);

        // Each label concatenates the PlayerSetting result for this faction, called with arguments
        // 1 and 1, with a caption; the agility and dexterity-type lines join two such results.
        mADDLaLiliang.text = PlayerSetting.GetStrength2DamagePhysics((byte) nFactionId, 1, 1) + "攻擊";

        mADDLaMinJie.text = PlayerSetting.GetDexterity2Defence((byte) nFactionId, 1, 1) + "閃避 ,"+
                            PlayerSetting.GetDexterity2AllResist((byte) nFactionId, 1, 1) + "所有抗性";
        mADDLaTiZhi.text = PlayerSetting.GetVitality2Life((byte)nFactionId, 1, 1) + "生命上限";
        
        mADDLaLingQiao.text = PlayerSetting.GetEnergy2AttackRate((byte) nFactionId, 1, 1) + "命中 ,"+
                              PlayerSetting.GetEnergy2DeadlyStrike((byte) nFactionId, 1, 1) + "暴擊";
    }

	private int GetSeriesDamage()
	{
		int result = 0;
		// Sums enhance damage over damage slots 0 through 8, so arrDamages must hold at least nine
		// entries; with all slots at 0 the result is 0.
		for (int i = 0; i < 9; ++i) 
		{
			result += Player.me.GetNpc().arrDamages[i].GetEnhanceDamage();
		}
		return result;
	}

    public void Close()
    {
        // Hiding the outer object and both inner roots leaves a known state for the next show
        // call, which turns on exactly one root.
        mObjUI.SetActive(false);
        root.SetActive(false);                              //显示加点的Root;
        rootJob.SetActive(false);
    }
}
