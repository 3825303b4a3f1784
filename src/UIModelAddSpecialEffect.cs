/*
 * Plays a UI-group visual effect on this object's AvatarMesh, taking the effect id from level 1 of
 * a given skill's template. If the mesh is not ready yet, a coroutine polls once per frame and
 * retries. The effect is replayed each time the object is enabled, and an effect id of 0 means
 * nothing is shown.
 */
using System.Collections;
using UnityEngine;

public class UIModelAddSpecialEffect : SpecialEffectBase
{
    private AvatarMesh mAvatarMesh;

    private int mEffectId;

    private AvatarMesh CacheAvatarMesh
    {
        get
        {
            // The Unity null check also catches a destroyed component, so the cached mesh is
            // fetched again if it has been destroyed.
            if (!this.mAvatarMesh)
            {
                this.mAvatarMesh = base.GetComponent<AvatarMesh>();
            }
            return this.mAvatarMesh;
        }
        set
        {
            this.mAvatarMesh = value;
        }
    }

    protected override AvatarMesh GetAvatarMesh()
    {
        return this.CacheAvatarMesh;
    }

    protected override GameObject GetDefaultBindObj()
    {
        return base.gameObject;
    }

    protected override VisualEffectGroup GetVisualEffectGroup()
    {
        return VisualEffectGroup.UI;
    }

    private void OnEnable()
    {
        this.DoPlayVfx();
    }

    public void PlaySpecialEffectBySkillId(int skillId)
    {
        FightSkillTemplate skillLevelTemplate = FightSkillManager.instance.GetSkillLevelTemplate(skillId, 1);
        if (skillLevelTemplate != null)
        {
            // The old effect is removed only when the id changes. Asking for the same effect again
            // leaves it playing, because DoPlayVfx skips effects that are already running.
            if (this.mEffectId != skillLevelTemplate.nStateSpecialId)
                this.ClearSpecialEffect();
            this.mEffectId = skillLevelTemplate.nStateSpecialId;
            this.DoPlayVfx();
        }
    }

    public void ClearSpecialEffect()
    {
        if (this.mEffectId > 0)
        {
            base.RemoveVfx(this.mEffectId);
            this.mEffectId = 0;
        }
    }

    private void DoPlayVfx()
    {
        if (this.mEffectId > 0 && !base.IsPlaying(this.mEffectId))
        {
            // Clears any stopped instance of the effect before starting a new one. Without an
            // AvatarMesh nothing is played.
            base.RemoveVfx(this.mEffectId);
            if (this.CacheAvatarMesh)
            {
                if (!this.CacheAvatarMesh.IsReady())
                {
                    base.StartCoroutine(this.WaitMeshReady());
                    return;
                }
                this.PlayVfx(this.mEffectId, true, true);
            }
        }
    }

    private IEnumerator WaitMeshReady()
    {
        if (this.CacheAvatarMesh)
        {
            while (!this.CacheAvatarMesh.IsReady())
            {
                yield return null;
            }
            // Rechecks everything once the mesh is ready, so a change of effect or an effect that
            // started meanwhile is respected.
            this.DoPlayVfx();
        }
        yield break;
    }
}
