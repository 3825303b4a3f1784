/*
 * Turns joystick and button messages into movement and jumps for the player's Actor, relative to
 * the camera held by CameraController. Init subscribes to the messages and Release unsubscribes.
 * Movement also needs SetActor, because every handler returns early without an actor and a camera.
 * _mMoveAxis keeps the first joystick axis received after each Update clears it, and
 * GetMoveAxisDir derives a flat direction from that axis.
 */
using UnityEngine;

/// <summary>
/// 接收系统的事件，获取输入
/// 调用key的管理器，进行业务逻辑
/// </summary>
public class PlayerController : MonoBehaviour 
{
    /// <summary>
    /// 镜头引擎
    /// </summary>
    private CameraController _mController;

    /// <summary>
    /// 玩家Actor
    /// </summary>
    private Actor _mActor;

    /// <summary>
    /// 移动方向
    /// </summary>
    private Vector2 _mMoveAxis = new Vector2();

    /// <summary>
    /// 相关系统初始化
    /// </summary>
    public void Init(CameraController camcontroller)
    {
        _mController = camcontroller;

        RegMsgs();
    }

    /// <summary>
    /// 释放
    /// </summary>
    public void Release()
    {
        UnregMsgs();
    }

    /// <summary>
    /// 设置玩家Actor
    /// </summary>
    public void SetActor(Actor actor)
    {
        _mActor = actor;
    }

    /// <summary>
    /// 获取一个移动方向
    /// </summary>
    public Vector3 GetMoveAxisDir()
    {
        if (null == _mController) { return Vector3.zero; }

        Camera cam = _mController.GetCam();
        if (null == cam || null == _mActor)
            return Vector3.zero;

        if (Vector2.zero == _mMoveAxis)
            return Vector3.zero;

        Vector3 moveDir = new Vector3(_mMoveAxis.x, 0, _mMoveAxis.y);
        // TransformDirection includes the camera's pitch, so y is zeroed and the vector
        // renormalized; this yields a unit horizontal heading whatever the camera tilt.
        moveDir = cam.transform.TransformDirection(moveDir);
        moveDir.y = 0;
        return moveDir.normalized;
    }

    void Update()
    {
        // Cleared every frame, so the axis is held only from its message until the next Update.
        _mMoveAxis = Vector2.zero;
    }
    
    #region privateMethods

    /// <summary>
    /// 注册消息
    /// </summary>
    private void RegMsgs()
    {
        GameMessage<MSG_PlayerJoinStick>.msgHandlers += OnJoyStickMsg;
        GameMessage<MSG_PlayerBtnInput>.msgHandlers += OnBtnMsg;
    }

    /// <summary>
    /// 解除消息
    /// </summary>
    private void UnregMsgs()
    {
        GameMessage<MSG_PlayerJoinStick>.msgHandlers -= OnJoyStickMsg;
        GameMessage<MSG_PlayerBtnInput>.msgHandlers -= OnBtnMsg;
    }

    /// <summary>
    /// 接收主角移动时间
    /// </summary>
    private void OnJoyStickMsg(MSG_PlayerJoinStick evt)
    {
        if (null == _mController) { return; }

        Camera cam = _mController.GetCam();
        if (null == cam || null == _mActor)
            return;

        // While a map loads or a cutscene plays, the movement target is cleared instead of being
        // set.
        if (LevelManager.isLoadingMap || ResourceManager<GameObject, CutSceneMgr>.GetInstance().IsPlaying)
        {
            _mActor.SetTargetDir(Vector2.zero);
            return;
        }

        //先接受到点击技能，再接受到摇杆时候，就忽略摇杆时间.
        if (_mMoveAxis != Vector2.zero)
            return;

        Vector3 moveDir = new Vector3(evt.axis0.x, 0, evt.axis0.y);
        // Unlike GetMoveAxisDir, this direction keeps the camera's vertical component and the
        // stick's magnitude.
        moveDir = cam.transform.TransformDirection(moveDir);
        // Other automation is interrupted only for a nonzero direction on an actor that has user
        // data.
        if (moveDir != Vector3.zero && _mActor.GetUserData() != null)
        {
            //操作摇杆时，停止自动打怪
            AutoFight.instance.StopFightForSeconds(0.3f);
            //操作摇杆时，停止组队跟随战斗
            TeamFollowBattle.Instance.CancelFollowingBattleForSeconds(3);
            //打断自动任务
            AutoTask.StopDngTaskForSeconds(0.3f);
            //中断吃药、技能等主体AI逻辑
            Messenger<bool>.Broadcast("StopMainPlayerAI", false);
            //有按键操作也停止现在的寻路
            Messenger.Broadcast("StopAutoPath");
        }
        _mMoveAxis = evt.axis0;

        // The new direction is applied only while the AI state is idle or moveskill.
        if (_mActor.AddOrRetrieveAIController().GetState() == AIBaseController.eAIState.idle || _mActor.AddOrRetrieveAIController().GetState() == AIBaseController.eAIState.moveskill)
		_mActor.SetTargetDir(moveDir);
    }

    /// <summary>
    /// 响应按键操作
    /// </summary>
    private void OnBtnMsg(MSG_PlayerBtnInput evt)
    {
        if (null == _mActor || null == _mController) return;

        //玩家跳跃
        if (evt.inputType == ePlayerInputType.Jump)
        {
            // The jump goes through Player.me rather than _mActor, although both must be set for
            // it to run.
            Player.me.DoJump();
        }
    }
    #endregion
}
