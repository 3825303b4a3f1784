/*
 * Runs one skill button bound to a shortcut slot. It shows the slot's skill icon and cooldown,
 * fires the skill on tap or joystick release, and plays particle effects. Cooldown changes arrive
 * as Messenger events registered in Awake and removed in OnDestroy, and the cooldown overrides
 * push them back into Player.me. RefreshSkl reruns on enable and whenever skill settings change,
 * stopping the running countdown and restarting it from the player's remaining time. If any of the
 * three effect objects is missing, CanUseEffect turns all effects off.
 */
using System;
using UnityEngine;

public class UISklBtn : UICooldown
{
    public static int CurrentSklIdx = 1;

    public UISkillJoystick mSklJoystick;
    public UIMainGeneralItem mGeneralItem;
    public GameObject mUI_ji_neng1;
    public GameObject mUI_ji_neng2;
    public GameObject mUI_ji_neng3;

    /// <summary>
    /// Shortcut slot this button serves; for slot 1, RefreshSkl picks the icon skill by its own
    /// rules.
    /// </summary>
    [Range(1, 10)]
    public int mCurSklIdx = 1;

    UISprite _sklIcon = null;

    void OnEnable()
    {
        RefreshSkl();
    }

    protected override void Awake()
    {
        base.Awake();

        // Each listener added here has a matching RemoveListener in OnDestroy; adding one without
        // the other would leave a callback on a destroyed button.
        Messenger<float>.AddListener("Key_SkillCommonCD", SetCDTime);
        Messenger<int, int>.AddListener("Key_SklCooldown", OnSklCooldown);
        Messenger<int, int>.AddListener("Key_SklCooldownDec", OnSklCooldownDec);
        Messenger.AddListener("Key_UpdatePlayerSkillSetting", RefreshSkl);
        Messenger.AddListener("Key_OnSkillChange", RefreshSkl);
		Messenger<int>.AddListener("Key_SklCooldownskillfx", SklCooldownskillfx);

        _sklIcon = GetComponent<UISprite>();
        InitEffect();
    }

    void OnDestroy()
    {
        Messenger<float>.RemoveListener("Key_SkillCommonCD", SetCDTime);
        Messenger<int, int>.RemoveListener("Key_SklCooldown", OnSklCooldown);
        Messenger<int, int>.RemoveListener("Key_SklCooldownDec", OnSklCooldownDec);
        Messenger.RemoveListener("Key_UpdatePlayerSkillSetting", RefreshSkl);
        Messenger.RemoveListener("Key_OnSkillChange", RefreshSkl);
		Messenger<int>.RemoveListener("Key_SklCooldownskillfx", SklCooldownskillfx);
    }

    /// <summary>
    /// Mirrors the displayed cooldown into the player's cooldown state for the slot's skill; empty
    /// slots with id 0 or below are left alone.
    /// </summary>
    protected override void OnSetCDTime(float seconds)
    {
        base.OnSetCDTime(seconds);
        int sklId = FightSkillShortCut.Instance.GetSkillIdBySlot(mCurSklIdx);
        if (sklId > 0)
        {
            Player.me.SklCooldown(sklId, seconds);
        }
    }

    protected override void OnDecCDTime(float seconds)
    {
        base.OnDecCDTime(seconds);
        int sklId = FightSkillShortCut.Instance.GetSkillIdBySlot(mCurSklIdx);
        if (sklId > 0)
        {
            Player.me.SklCooldownDec(sklId, seconds);
        }
    }

    void OnSklCooldown(int id, int time)
    {
        int sklId = FightSkillShortCut.Instance.GetSkillIdBySlot(mCurSklIdx);
        if (id == sklId)
        {
            // The server time is converted first, and a result of zero or less is ignored.
            float finalSeconds = GameUtils.ServerToUnityTime(time);
            if (finalSeconds > 0)
            {
                SetCDTime(finalSeconds);
                FightSkill sk = FightSkillManager.instance.GetSkill(sklId, 1);
                // Broadcasts the skill's shared cooldown to every subscribed button, this one
                // included, since each one listens on Key_SkillCommonCD through SetCDTime.
                Messenger<float>.Broadcast("Key_SkillCommonCD", sk.GetCommonCooldownTime());
            }
        }
    }

    void OnSklCooldownDec(int id, int time)
    {
        int sklId = FightSkillShortCut.Instance.GetSkillIdBySlot(mCurSklIdx);
        if (id == sklId)
        {
            float finalSeconds = GameUtils.ServerToUnityTime(time);
            if (finalSeconds > 0)
            {
                DecCDTime(finalSeconds);
            }
        }
    }

    public void OnClickSklBtn()
    {
        UseSkillByJoystick(null);
    }

    public void OnUseSkillByJoystick(Vector3 v)
    {
        // A vector with every component at int.MaxValue stands for "no aim point", which turns the
        // call into a plain untargeted cast.
        if (Vector3.Distance(Vector3.one * int.MaxValue, v) == 0)
        {
            UseSkillByJoystick(null);
        }
        else
        {
            UseSkillByJoystick(v);
        }
    }

    void UseSkillByJoystick(Vector3? v)
    {
        if (mCurSklIdx > 0)
        {
            int sklId = FightSkillShortCut.Instance.GetSkillIdBySlot(mCurSklIdx);
            // -1 marks an empty slot.
            if (sklId != -1)
            {
                if (Player.me.GetNpc().skillList.HasLearnSkill(sklId))
                {
                    onClickSklBtn(sklId, v);
                }
                else
                { 
                    LearnSkl(sklId);
                }
            }
        }
    }

    void onClickSklBtn(int sklId, Vector3? selectPos)
    {
        // The skill fires only when off cooldown, and the effects play only when UseClickSkill
        // reports success.
        if (Player.me.CheckCooldown(sklId))
        {
            if (Player.me.UseClickSkill(sklId, selectPos))
            {
                PlayOnClickEfx();
                PlayCdEndEfx(sklId);
            }
        }
    }

    void LearnSkl(int sklId)
    { 

    }

    public void OnShowSklHelper()
    {
        if (!AutoForcePath.instance.IsForcePath)
        {
            mSklJoystick.ShowSklJoystick(this.transform, FightSkillShortCut.Instance.GetSkillIdBySlot(mCurSklIdx), mCurSklIdx);
        }
    }

    void RefreshSkl()
    {
        int sklId = -1;
        // Slot 1 takes the first normal skill. While nChangeSelf is above 0 it instead takes the
        // first normal skill of kind DOMAINENABLE, or stays -1 if none matches. Other slots read
        // the shortcut table.
        if (mCurSklIdx == 1 && Player.me.normalSkills.Count > 0)
        {
            if (Player.me.GetNpc().nChangeSelf > 0)
            {
                for (int i = 0; i < Player.me.normalSkills.Count; ++i)
                {
                    FightSkill sk = FightSkillManager.instance.GetSkill(Player.me.normalSkills[i], 1);
                    if (sk != null && sk.GetSkillKind() == KE_FIGHTSKILL_KIND.emKNPCFIGHTSKILLKIND_DOMAINENABLE)
                    {
                        sklId = Player.me.normalSkills[i];
                        break;
                    }
                }
            }
            else
            { 
                sklId = Player.me.normalSkills[0];
            }
        }
        else
        {
            sklId = FightSkillShortCut.Instance.GetSkillIdBySlot(mCurSklIdx);
        }

        // The old countdown is stopped first so a skill swap never keeps the previous skill's
        // timer.
        _cooldown.EndUpdate();
        if (sklId != -1)
        {
            FightSkill sk = FightSkillManager.instance.GetSkill(sklId, 1);
            if (sk != null)
            {
                DynamicAtlasMgr.Instance.SetUISprite(_sklIcon, sk.GetSkillIcon());

                SetCDTime(Player.me.GetCoolDownLeftTime(sklId));
                return;
            }
        }

        // An unknown or empty skill shows no cooldown.
        SetCDTime(0);
    }

    void InitEffect()
    {
        if (!CanUseEffect)
        {
            return;
        }

        UIBase.resetUIParticleSize(mUI_ji_neng1.transform);
        UIBase.resetUIParticleSize(mUI_ji_neng2.transform);
        UIBase.resetUIParticleSize(mUI_ji_neng3.transform);

        mUI_ji_neng1.SetActive(false);
        mUI_ji_neng2.SetActive(false);
        mUI_ji_neng3.SetActive(false);
    }

    void PlayOnClickEfx()
    {
        if (!CanUseEffect)
        {
            return;
        }

        mUI_ji_neng1.SetActive(false);
        // Toggling off and then on restarts the particle objects even while they are already
        // playing.
        mUI_ji_neng1.SetActive(true);
        mUI_ji_neng2.SetActive(false);
        mUI_ji_neng2.SetActive(true);
    }

    void onCDEndEfx()
    {
        if (!CanUseEffect)
        {
            return;
        }

        mUI_ji_neng2.SetActive(false);
        mUI_ji_neng2.SetActive(true);

        mUI_ji_neng3.SetActive(false);
        mUI_ji_neng3.SetActive(true);

        // skillEfxClose switches the burst off 1.1 seconds later.
        Invoke("skillEfxClose",1.1f);
    }

    void skillEfxClose()
    {
        if (!CanUseEffect)
        {
            return;
        }

        mUI_ji_neng1.SetActive(false);
        mUI_ji_neng2.SetActive(false);
        mUI_ji_neng3.SetActive(false);
    }

    bool CanUseEffect
    {
        get
        {
            if (mUI_ji_neng1 == null || mUI_ji_neng2 == null || mUI_ji_neng3 == null)
            {
                return false;
            }
            return true;
        }
    }

    void PlayCdEndEfx(int skillid)
    {
        if (!CanUseEffect)
        {
            return;
        }

        FightSkill sk = Player.me.GetNpc().skillList.GetFightSkill(skillid);
        if (sk != null)
        {
            float cdtime = GameUtils.ServerToUnityTime(sk.GetDelayPerCast());

            // The timer key includes the slot index, so each button keeps its own pending effect;
            // cdtime is the skill's per-cast delay converted from server time.
            Singleton<TimeListener>.Instance.AddTimeListener("skillcd: " + mCurSklIdx, onCDEndEfx, cdtime);
        }
    }

    void SklCooldownskillfx(int skillid)
    {
        int sklId = FightSkillShortCut.Instance.GetSkillIdBySlot(mCurSklIdx);
        // Only the button whose slot holds this skill reacts.
        if (sklId != -1 && skillid == sklId)
        {
            PlayCdEndEfx(skillid);
        }
    }

    void OnDisable()
    {
        skillEfxClose();
    }
}
