using UnityEngine;


/// <summary>
/// Starts at 1, so 0 matches no state.
/// </summary>
public enum eFBState
{
    followingBattle = 1,     //小队成员跟随队长战斗
    cancelFollowingBatle,    //小队成员取消跟随队长战斗
    captainCall,             //队长召唤小队成员跟随战斗
    refuseCaptainCall,       //小队成员拒绝队长的跟随战斗召唤
    syncPos,                 //跟随队长战斗的场景同步
    OnAutoFight,             //开启自动战斗
    OnCancelAutoFight,       //关闭自动战斗
}
