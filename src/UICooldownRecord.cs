/*
 * Replaces the base Cooldown with a CooldownRecord whose time and end-time keys come from the
 * subclass's two abstract methods; UICooldown's Awake reaches this through the virtual
 * InitCooldown.
 */
using UnityEngine;

public abstract class UICooldownRecord : UICooldown
{
    protected abstract string GetCoolDownTimeKey();
    protected abstract string GetCoolDownEndTimeKey();

    protected override void InitCooldown()
    {
        if (_cooldown == null)
        {
            CooldownRecord t = new CooldownRecord();
            t.onGetRecordTimeKey += GetCoolDownTimeKey;
            t.onGetRecordEndTimeKey += GetCoolDownEndTimeKey;
            t.onUpdate += OnUpdate;
            t.onUpdateEnd += OnUpdateEnd;
            t.EndUpdate();

            _cooldown = t;
        }
    }
}
