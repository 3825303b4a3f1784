/*
 * Drives an actor through a small state machine of idle, skill, move, rush and move-skill. The
 * order methods only record the wanted state and target point. The switch happens on the next
 * OnUpdate, which runs the old state's leave handler, then the new state's enter handler, and then
 * calls the current state's update handler on every call. Only move and rush have handlers: they
 * steer the actor toward the target each update and call OrderStop on arrival, which queues idle.
 * Awake must run before any order so that the actor reference and the handler table exist.
 */
using UnityEngine;
using UnityEngine.AI;

public class AIBaseController : MonoBehaviour
{
    /// <summary>
    /// The numeric values index the handler table built in InitStates, so the order here must match
    /// that table; num is both the table size and a sentinel meaning no current state.
    /// </summary>
    public enum eAIState
    {
        idle = 0,
        skill,
        move,
        rush,
        moveskill,
        num,
    };

    delegate void StateEnterMethod(eAIState prevState);
    delegate void StateLeaveMethod();
    delegate void StateUpdateMethod();
    struct StateMethods
    {
        public StateUpdateMethod updateMethod;
        public StateEnterMethod enterMethod;
        public StateLeaveMethod leaveMethod;
        public StateMethods(StateEnterMethod enterDel, StateUpdateMethod updateDel, StateLeaveMethod leaveDel)
        {
            enterMethod = enterDel;
            updateMethod = updateDel;
            leaveMethod = leaveDel;
        }
    }


    /// <summary>
    /// Non-local controllers get their steering direction immediately; every controller is
    /// re-steered by UpdateMoveTo once the state switches.
    /// </summary>
    public void OrderMoveTo(Vector3 pos)
    {
        _mTargetPt = pos;
        _mNextState = eAIState.move;
        if (this != Player.me.AIBaseController)
        {
            Vector3 dir = _mTargetPt - _mCurrActor.transform.position;
            _mCurrActor.SetTargetDir(dir);
        }
    }

    public void OrderRushTo(Vector3 pos)
    {
        _mTargetPt = pos;
        _mNextState = eAIState.rush;
    }

    public void OrderStop()
    {
        // Steering is cleared at once here, before LeaveMoveTo or LeaveRushTo runs on the next
        // update.
        _mTargetPt = _mCurrActor.transform.position;
        _mNextState = eAIState.idle;
        _mCurrActor.SetTargetDir(Vector3.zero);
    }

    public void OrderSkill()
    {
        _mNextState = eAIState.skill;
    }

    public void OrderMoveSkill()
    {
        _mNextState = eAIState.moveskill;
    }

    public Actor GetCurrActor()
    {
        return _mCurrActor;
    }

    public eAIState GetState() { return _mCurrState; }

    public void Reset()
    {
        _mCurrActor = GetComponent<Actor>();
        _mNextState = eAIState.idle;
        // With num as the current state, the next OnUpdate runs the enter step for idle without
        // calling any leave handler.
        _mCurrState = eAIState.num;
    }

    private void Awake()
    {
        Reset();
        InitStates();
    }

    public void OnUpdate()
    {
        UpdateCurrState();
    }

    private Vector3 _mTargetPt;
    private eAIState _mNextState;
    private eAIState _mCurrState;
    private Actor _mCurrActor;

    StateMethods[] _mAllStateMethods;

    private void InitStates()
    {
        _mAllStateMethods = new StateMethods[(int)eAIState.num]
        {
            new StateMethods(null, null, null),
            new StateMethods(null, null, null),
            new StateMethods(null, UpdateMoveTo, LeaveMoveTo),
            new StateMethods(null, UpdateRushTo, LeaveRushTo),
            new StateMethods(null, null, null)
        };
       
    }

    void UpdateCurrState()
    {
        if (_mNextState != _mCurrState)
        {
            // The num sentinel is skipped because it has no table entry.
            if (
                (_mCurrState != eAIState.num) &&
                (_mAllStateMethods[(int)_mCurrState].leaveMethod != null)
                )
            {
                _mAllStateMethods[(int)_mCurrState].leaveMethod();
            }
            // The enter handler receives the state being left; every entry in the table currently
            // passes null here.
            if (_mAllStateMethods[(int)_mNextState].enterMethod != null)
            {
                _mAllStateMethods[(int)_mNextState].enterMethod(_mCurrState);
            }
            _mCurrState = _mNextState;
        }


        if (_mCurrState != eAIState.num && _mAllStateMethods[(int)_mCurrState].updateMethod != null)
        {
            _mAllStateMethods[(int)_mCurrState].updateMethod();
        }
    }

    #region MoveTo

    void UpdateMoveTo()
    {
        
        // While the local player is blocked from control, the actor is held still but keeps the
        // move state, so movement resumes when control returns.
        if (this == Player.me.AIBaseController && Player.me.ForbidCtrl)
        {
            _mCurrActor.SetTargetDir(Vector3.zero);
            return;
        }

        Vector3 dir = _mTargetPt - _mCurrActor.transform.position;
        // Distance and the overshoot test ignore height, but the steering direction set below
        // keeps the vertical difference.
        dir.y = 0;
        float dot = Vector3.Dot( dir, _mCurrActor.GetTargetDir() );
        float dist = dir.magnitude;
        const float eps = 0.5f;
        const float ep2 = 0.02f;
        // Movement continues while the actor is farther than 0.5, or between 0.02 and 0.5 while
        // its heading still points toward the target. Example: 0.3 away with dot below 0 means the
        // point was passed, so this counts as arrival; 0.3 away with dot 0.1 keeps going.
        if (dist > eps || (dist > ep2 && dot >= 0))
        {
            dir = _mTargetPt - _mCurrActor.transform.position;
            _mCurrActor.SetTargetDir(dir);
        }
        else
        {
            bool bIsLocalPlayer = (Player.me != null && Player.me.GetNpc() != null && Player.me.GetNpc().GetActor() == _mCurrActor);
            if (!bIsLocalPlayer && dist <= eps)
            {
                // Other actors are snapped onto the target's XZ position, keeping their own
                // height.
                Vector3 pos = _mTargetPt;
                pos.y = _mCurrActor.transform.position.y;
                _mCurrActor.transform.position = pos;
            }
            if(bIsLocalPlayer && Player.me.mAutoPathState.bAutoPathing )
            {
                // For the local player on an auto path, arrival advances the path; if pathing
                // continues, the next command is processed at once and the state is not stopped.
                Player.me.ProcessAutoPath(true);
                if (Player.me.mAutoPathState.bAutoPathing)
                {
                    Player.me.GetNpc().ForceProcessCommand();
                    return;
                }
            }
            OrderStop();
        }
    }

    void LeaveMoveTo()
    {
        NavMeshAgent nma = _mCurrActor.GetNavMeshAgent();
        if (nma != null)
        {
            // ResetPath is only called on an agent that is placed on a NavMesh.
            if (nma.isOnNavMesh)
                nma.ResetPath();
        }
        _mCurrActor.SetTargetDir(Vector3.zero);
    }

    #endregion

    #region RushTo

    void UpdateRushTo()
    {
        Vector3 dir = _mTargetPt - _mCurrActor.transform.position;
        dir.y = 0;
        float dist = dir.magnitude;
        // Rush counts as arrived within 1 unit horizontally and does not snap to the point.
        if (dist > 1f)
        {
            dir = _mTargetPt - _mCurrActor.transform.position;
            _mCurrActor.SetTargetDir(dir);
        }
        else
        {
            OrderStop();
        }
    }

    void LeaveRushTo()
    {
        _mCurrActor.SetTargetDir(Vector3.zero);
    }

    #endregion
}
