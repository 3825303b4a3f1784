/*
 * Repeats the normal attack for as long as the attached UIButton is held down. Each physics step
 * checks the pressed state and a time gate, then picks a skill from the player's normal skill list
 * and asks the player to use it. When the use succeeds, it replays a click effect. Start must run
 * first so that mBtn exists before FixedUpdate reads it.
 */
using UnityEngine;

public class UINormalAtk : MonoBehaviour
{
    /// <summary>
    /// Minimum seconds between two attack attempts while the button is held; FixedUpdate tries
    /// again only once Time.time reaches the last attempt time plus this.
    /// </summary>
    const float ATK_INTERVAL = 0.01f;                          //原値 0.01f
    private UIButton mBtn;
    private float mNextAtkTime = 0;						// 下一次攻击时间
    public GameObject mClickEffect;
    /// <summary>
    /// Time before which PlayClickEffect will not restart the effect, so restarts stay at least 0.1
    /// seconds apart.
    /// </summary>
    private float mDelayEffectTime = 0f;

	// Use this for initialization
	void Start ()
	{
        mBtn = gameObject.GetComponent<UIButton>();
        if (null != mClickEffect)
        {
            // The effect is passed to UIBase.resetUIParticleSize with factor 1 and then hidden
            // until the first successful skill use.
            UIBase.resetUIParticleSize(mClickEffect.transform, 1f);
            mClickEffect.SetActive(false);
        }        
	}

    void FixedUpdate()
    {
        // Polling the button state every step, rather than reacting to one click, is what makes
        // holding the button keep attacking.
        if (mBtn.state != UIButtonColor.State.Pressed) return;

        // 小于目标时间，跳出。
        if (Time.time < mNextAtkTime) return;
        mNextAtkTime = Time.time + ATK_INTERVAL;
        
        //处理领域变身
        if (Player.me.GetNpc().isInDomainChangeState)
        {
            // In the domain change state only the first normal skill whose level-1 lookup has kind
            // DOMAINENABLE is used; if none matches, nothing is cast this step.
            for (int i = 0; i < Player.me.normalSkills.Count; ++i)
            {
                FightSkill skill = FightSkillManager.instance.GetSkill(Player.me.normalSkills[i], 1);
                if (skill != null && skill.GetSkillKind() == KE_FIGHTSKILL_KIND.emKNPCFIGHTSKILLKIND_DOMAINENABLE)
                {
                    OnClickSkill(0, Player.me.normalSkills[i]);
                    break;
                }
            }
        }
        else
        {
            //不变身释放动作
            if(Player.me.normalSkills.Count > 0)
                OnClickSkill(0, Player.me.normalSkills[0]);
        }
    }
    
    void OnClickSkill(int index, int skillID)
    {
        Npc mainPlayNpc = GameClient.Instance.mainPlayerNpc;
        // The cooldown is checked for the id FixedUpdate picked this step, and the effect plays
        // only if UseClickSkill reports success.
        if (null != mainPlayNpc && Player.me.CheckCooldown(skillID))        //动态取当前最新技能，不用原来记忆的技能了
        {
            if (Player.me.UseClickSkill(skillID))
            {
                //播放技能点击特效
                PlayClickEffect();
            }

        }
    }

    void PlayClickEffect()
    {
        if (null != mClickEffect && Time.time >= mDelayEffectTime)
        {
            mDelayEffectTime = Time.time + 0.1f;
            // Turning the effect off before on lets an effect that is already visible be enabled
            // again, so it starts over.
            mClickEffect.SetActive(false);
            mClickEffect.SetActive(true);
        }
    }

    void OnDisable()
    {
        if (null != mClickEffect)
        {
            mClickEffect.SetActive(false);
        }
       
    }
}
