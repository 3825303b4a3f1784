/*
 * Subscribes to skill-lock messages on Awake and forwards each state and lock flag to the base
 * tracker. The overlay starts hidden, and the handler is removed on destroy.
 */
using UnityEngine;

public class UILockSkillByState : UILockItemByState
{
    void Awake()
    {
        GameMessage<MSG_SpecialStateLockSkill>.msgHandlers += OnSpecialState;
        objLockItem.SetActive(false);
    }

    void OnSpecialState(MSG_SpecialStateLockSkill param)
    {
        OnSpecialStateLock(param.SpecialState, param.Lock);
    }

    void OnDestroy()
    {
        GameMessage<MSG_SpecialStateLockSkill>.msgHandlers -= OnSpecialState;
    }
}
