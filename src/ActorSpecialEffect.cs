/*
 * Plays state visual effects on an actor, keyed by effect id. SpecialEffectBase looks up the
 * effect data and picks a bind object: a named bone, or else the default object with a height
 * offset taken from the skeleton bounds. It then creates or reuses an effect and tracks one
 * playing effect per id. Subclasses supply the avatar mesh, the default bind object and the effect
 * group, and ActorSpecialEffect takes these from the Actor on the same GameObject. Disabling the
 * component stops and forgets every tracked effect.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class SpecialEffectBase : MonoBehaviour
{
    /// <summary>
    /// Holds the playing effects by effect id. The table is created in Awake, so PlayVfx and the
    /// queries rely on Awake having run.
    /// </summary>
    private Dictionary<int, VisualEffect> _mPlayingEfs;

    protected abstract AvatarMesh GetAvatarMesh();
    protected abstract GameObject GetDefaultBindObj();
    protected abstract VisualEffectGroup GetVisualEffectGroup();

    public void PlayVfx( int specialEffectId, bool addNew = true, bool loop = true )
    {
        var vfxData = default( KSTATEEFFECT_DATA );
        StateEffectManager.instance.GetEffectData( specialEffectId, out vfxData );
        if( string.IsNullOrEmpty( vfxData.szEffectName ) )
        {
            return;
        }

        if( !GetAvatarMesh() )
        {
            return;
        }

        var skeletonRoughSize = GetAvatarMesh().GetSkeletonSize();

        var endOffset = Vector3.zero;
        var bindObj = GetDefaultBindObj();
        if (!string.IsNullOrEmpty(vfxData.szBoneName))
        {
            if (GetAvatarMesh() != null)
            {
                bindObj = GetAvatarMesh().GetBone(vfxData.szBoneName).gameObject;
            }
        }
        else
        {
            // With no named bone, the offset depends on the position type. Body uses the bounds
            // centre height, head adds the half-height on top of that, and foot or any other type
            // keeps zero. For example, a centre of 1 and extents of 1 put a head effect 2 units
            // up.
            if (vfxData.ePosType == KE_STATEEFFECT_POSTYPE.emSTATEEFFECT_POSTYPE_Body)
            {
                endOffset.y = skeletonRoughSize.center.y;
            }
            else if (vfxData.ePosType == KE_STATEEFFECT_POSTYPE.emSTATEEFFECT_POSTYPE_Foot)
            {
                endOffset = Vector3.zero;
            }
            else if (vfxData.ePosType == KE_STATEEFFECT_POSTYPE.emSTATEEFFECT_POSTYPE_Head)
            {
                endOffset.y = skeletonRoughSize.center.y + skeletonRoughSize.extents.y;
            }
        }

        VisualEffect vfx = null;
        // addNew creates and configures a fresh effect with the given loop flag. Otherwise the
        // effect already tracked for this id is played again at the new bind point.
        if ( addNew )
        {
            vfx = VisualEffectManager.GetInstance().CreateVisualEffect( vfxData.assetBundleName, vfxData.szEffectName, GetVisualEffectGroup() );
            if( vfx != null )
            {
                VfxDesc desc = vfx.VfxDescription;
                desc.bindActive = true;
                desc.bindRotate = true;
                desc.loop = loop;
                vfx.SetDesc( desc );
            }
        }
        else if( !_mPlayingEfs.TryGetValue( specialEffectId, out vfx ) )
        {
            Debug.LogError("No exisiting effect " + specialEffectId + " to play");
            return;
        }

        if( vfx == null )
        {
            return;
        }

        if (bindObj != null)
        {
            vfx.PlayOn( bindObj, endOffset );
        }

        // Any older effect with the same id is stopped before the new one replaces it in the
        // table.
        if( addNew )
        {
            RemoveVfx( specialEffectId );
            _mPlayingEfs[specialEffectId] = vfx;
        }

    }

    public bool IsPlaying( int speicalEffectId )
    {
        VisualEffect vfx = null;
        return _mPlayingEfs.TryGetValue(speicalEffectId, out vfx ) && vfx.IsPlaying;
    }

    public void RemoveVfx( int speicalEffectId )
    {
        VisualEffect vfx = null;
        if( _mPlayingEfs.TryGetValue( speicalEffectId, out vfx ) )
        {
            vfx.Stop();
            _mPlayingEfs.Remove( speicalEffectId );
        }
    }

    void Awake()
    {
        _mPlayingEfs = new Dictionary<int, VisualEffect>();
    }

    void OnDisable()
    {
        foreach( var vfx in _mPlayingEfs )
        {
            vfx.Value.Stop();
        }

        _mPlayingEfs.Clear();
    }
}

[RequireComponent(typeof(Actor))]
public class ActorSpecialEffect : SpecialEffectBase {

    Actor _actor = null;

    protected override AvatarMesh GetAvatarMesh() {

        if (_actor)
        {
            return _actor.GetAvatarMesh();
        }

        return null;
    }

    protected override GameObject GetDefaultBindObj() {
        if (_actor)
        {
            return _actor.gameObject;
        }

        return null;
    }

    protected override VisualEffectGroup GetVisualEffectGroup() {
        if (_actor)
        {
            return _actor.GetDesc().vfxGroup;
        }

        // Without an actor, effects fall back to the Skill group.
        return VisualEffectGroup.Skill;
    }

    /// <summary>
    /// The actor is fetched on each enable; RequireComponent makes sure one is present on this
    /// GameObject.
    /// </summary>
    void OnEnable()
    {
        _actor = GetComponent<Actor>();
    }
}
