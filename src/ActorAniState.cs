/*
 * Fires the actor's Idle animation trigger at random intervals of 30 to 49 whole seconds, counted
 * from SetActor; passing a null actor disables the component instead.
 */
using UnityEngine;

public class ActorAniState : MonoBehaviour
{
    float mRandomTime = 0.0f;
    Actor mActor = null;

    public void SetActor(Actor actor)
    {
        if( null == actor )
        {
            enabled = false;
            return;
        }

        mActor = actor;
        mRandomTime = Random.Range(30, 50) + Time.time;
    }

    void Update()
    {
        if( Time.time > mRandomTime)
        {
            if( null != mActor)
            {
                mActor.SetAnimTrigger("Idle");
            }
            mRandomTime = Random.Range(30, 50) + Time.time;
        }
    }


}
