/*
 * Resolves named hit events against the owning actor's skill data. HitTarget damages the owner's
 * current target if it is within reach, and HitAll damages every actor found near the owner. Init
 * must supply the owner first. Each event name is looked up in the skill data holder's
 * dictionaries, and an unknown name does nothing. A hit flashes the victim red and damages it. It
 * then plays the optional hit effect and sound, sends a camera shake request as a game message,
 * and slows time when the entry asks for these.
 */
using UnityEngine;

public class ActorCallback : MonoBehaviour {

    Actor _mActor = null;

    public void Init( Actor actor )
    {
        _mActor = actor;
    }

    public void HitTarget( string name )
    {
        if( null == _mActor )
        {
            return;
        }

        Actor target = _mActor.GetTarget();
        if( null == target )
        {
            return;
        }

        if( null == _mActor.GetSkillDataHolder() )
        {
            return;
        }

        ActorSkillSerializableClass.HitTarget hitTarget;
        if(!_mActor.GetSkillDataHolder().hitTarget.TryGetValue( name, out hitTarget ) )
        {
            return;
        }

        Vector3 dir = target.transform.position - _mActor.transform.position;
        // Height gaps under 2 units are dropped, so small vertical offsets do not count against
        // reach. A gap of 2 or more stays in the distance.
        if( Mathf.Abs( dir.y ) < 2)
        {
            dir.y = 0;
        }

        // Reach is the sum of both actors' radii and the hit radius. For example, radii of 0.5 and
        // 0.5 with a hit radius of 1 allow a distance of up to 2.
        if( dir.magnitude > target.GetDesc().radius + hitTarget.radius + _mActor.GetDesc().radius )
        {
            return;
        }


        target.FlashDmgColor( Color.red );
        target.Damage();

        if( !string.IsNullOrEmpty( hitTarget.vfxHitName ) )
        {
            _mActor.GetAvatarMesh().PlayVfxOnTarget( hitTarget.vfxHitName, target.transform.position + Vector3.up * 0.5f);
        }

        if( !string.IsNullOrEmpty( hitTarget.sfxHitName ) )
        {
            _mActor.GetAvatarMesh().PlaySfx( hitTarget.sfxHitName );
        }

        if( hitTarget.shakeCnt > 0 )
        {
            MSG_SkillReqCamShake req = new MSG_SkillReqCamShake();
            req.shakeCnt = hitTarget.shakeCnt;
            req.shakeDuration = hitTarget.shakeTime;
            req.shakeMag = hitTarget.shakeMag;
            req.actor = _mActor;
            GameMessage<MSG_SkillReqCamShake>.Call(req);
        }

        // Only a duration above float epsilon slows time, so zero leaves the time scale untouched.
        if( hitTarget.timeSlowDuration > Mathf.Epsilon )
        {
            TimeScalar.GetSingleton().SlowDown( hitTarget.timeSlowDuration, hitTarget.timeSlowPercent );
        }
    }

    public void HitAll( string name )
    {
        // The owner is used here without a null check, so Init must have run before this event
        // fires.
        if( null == _mActor.GetSkillDataHolder() )
        {
            return;
        }

        ActorSkillSerializableClass.HitAll hitAll;
        if(!_mActor.GetSkillDataHolder().hitAll.TryGetValue( name, out hitAll ))
        {
            return;
        }
        
        // The search box has half-extents equal to the radius on every axis, so actors near its
        // corners can lie farther than radius. The owner itself is excluded.
        var actors = ClientActorMgr.GetInstance().GetActorInRange( _mActor.transform.position, hitAll.radius, _mActor );
        if( actors.Count == 0 )
        {
            return;
        }

        for(int i = 0; i != actors.Count; ++i )
        {
            actors[i].FlashDmgColor( Color.red );
            actors[i].Damage();

            if( !string.IsNullOrEmpty( hitAll.vfxHitName ) )
            {
                _mActor.GetAvatarMesh().PlayVfxOnTarget( hitAll.vfxHitName, actors[i].transform.position + Vector3.up * 0.5f );
            }
        }

        if( !string.IsNullOrEmpty( hitAll.sfxHitName ) )
        {
            _mActor.GetAvatarMesh().PlaySfx( hitAll.sfxHitName );
        }

        if( hitAll.timeSlowDuration > Mathf.Epsilon )
        {
            TimeScalar.GetSingleton().SlowDown( hitAll.timeSlowDuration, hitAll.timeSlowPercent );
        }

        if( hitAll.shakeCnt > 0 )
        {
            MSG_SkillReqCamShake req = new MSG_SkillReqCamShake();
            req.shakeCnt = hitAll.shakeCnt;
            req.shakeDuration = hitAll.shakeTime;
            req.shakeMag = hitAll.shakeMag;
            req.actor = _mActor;
            GameMessage<MSG_SkillReqCamShake>.Call(req);
        }
    }

    
}
