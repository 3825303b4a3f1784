/*
 * Orbits a camera around a tracked GameObject using spherical coordinates: yaw theta_, pitch phi_,
 * distance radius_ and a vertical offset. Setters write target values clamped against
 * ConstDefineMgr limits, and the Immediately variants also copy the target into the current value.
 * Each LateUpdate eases the current values toward their targets with SmoothDamp, places the
 * camera, may auto-rotate the yaw toward the tracked actor's heading, and then aims at the center.
 * Joystick messages change the targets through a GameMessage subscription held from Awake to
 * OnDestroy. A camera from SetCamera or Reset and a target from SetTrackTarget are both needed
 * before anything moves.
 */
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// 玩家镜头的操作组建
/// 追踪目标
/// 镜头位移
/// 镜头转角
/// 镜头变焦
/// </summary>
public class CameraController : MonoBehaviour 
{
    /// <summary>
    /// Damping times passed to SmoothDamp for yaw, pitch and radius; smoothTimeR also drives the
    /// vertical offset.
    /// </summary>
    public float smoothTimeX = 0.1f;
    public float smoothTimeY = 0.1f;
    public float smoothTimeR = 0.1f;
	/// <summary>
	/// Degrees of yaw added or subtracted per frame by FollowCharacterMove, so the turn rate
	/// depends on frame rate.
	/// </summary>
	public float followSpeed = 1f;

    //固定镜头
    public bool lockCamera = false;
    private bool isLockForSkyBattle_ = false;

    private Vector3 _mCamSpeed;

    /// <summary>
    /// camera Angle01
    /// </summary>
    private float phi_;

    /// <summary>
    /// camera Angle02
    /// </summary>
    private float theta_;

    /// <summary>
    /// Camera pos radius
    /// </summary>
    private float radius_;

    /// <summary>
    /// camera offset
    /// </summary>
    private Vector3 offset_;

    /// <summary>
    /// target Angle01
    /// </summary>
    private float phiTarget_;

    /// <summary>
    /// target Angle02
    /// </summary>
    private float thetaTarget_;

    /// <summary>
    /// Target pos radius
    /// </summary>
    private float radiusTarget_;

    /// <summary>
    /// offset target
    /// </summary>
    private Vector3 offsetTarget_;

    /// <summary>
    /// 运动减速度
    /// </summary>
    private float smoothSpeedX_;
    /// <summary>
    /// Each velocity belongs to one SmoothDamp call in UpdateTrackTarget and must persist across
    /// frames for the damping to stay continuous.
    /// </summary>
    private float smoothSpeedY_;
    private float smoothSpeedR_;
    private Vector3 smoothSpeedOffset_;

    /// <summary>
    /// 目标物体
    /// </summary>
    private GameObject target_;

    /// <summary>
    /// Last joystick axis1 value; x turns the yaw, y tilts the pitch.
    /// </summary>
    private Vector2 inputXYDelta_ = Vector2.zero;
    /// <summary>
    /// Last joystick axis2 value, which drives zoom.
    /// </summary>
    private float inputRadiusDelta_ = 0;

    private Camera _mCam = null;
	private Actor targetActor_=null;
	

    #region systemMethods

    private void Awake()
    {
        // CameraAutoControl requires this component, so it is added here once this one exists.
        gameObject.AddComponent<CameraAutoControl>();

        // Unsubscribed in OnDestroy, so a destroyed controller stops receiving joystick input.
        GameMessage<MSG_PlayerJoinStick>.msgHandlers += OnPlayerInput;
    }

    public void SetLock(bool isLocked)
    {
        lockCamera = isLocked;
    }

    /// <summary>
    /// Radius goes before phi because SetRadius also sets the offset target; theta_ is left as it
    /// was.
    /// </summary>
    public void Reset(Camera cam, float radius, float phi)
    {
        SetCamera(cam);
        SetRadiusImmediately(radius);
        SetPhiImmediately(phi);
    }

    public void SetCamera(Camera cam)
    {
        if (_mCam == cam)
            return;

        _mCam = cam;
    }

    public void SetWorldAngle(float angle)
    {
        SetThetaImmediately(angle);
    }

    public float GetWorldAngle()
    {
        return theta_;
    }

    public void SetRadius(float radius)
    {
        // Radius is clamped to the mCameraDistance range (x = near, y = far).
        radiusTarget_ = Mathf.Clamp(radius, ConstDefineMgr.Instance.mCameraDistance.x, ConstDefineMgr.Instance.mCameraDistance.y);

        // The clamp keeps t within 0 to 1; for example, a range of 5 to 15 and a radius of 10 give
        // t = 0.5.
        float t = (radiusTarget_ - ConstDefineMgr.Instance.mCameraDistance.x) / (ConstDefineMgr.Instance.mCameraDistance.y - ConstDefineMgr.Instance.mCameraDistance.x);

        // The offset is purely vertical and scales with zoom, so a t of 0.5 lifts the center
        // halfway between mCameraOffset.x and mCameraOffset.y.
        offsetTarget_ = Vector3.up * Mathf.Lerp(ConstDefineMgr.Instance.mCameraOffset.x, ConstDefineMgr.Instance.mCameraOffset.y, t);
    }

    public void SetRadiusImmediately(float radius)
    {
        SetRadius(radius);

        // Only the radius snaps; offset_ still eases toward the new offsetTarget_ in
        // UpdateTrackTarget.
        radius_ = radiusTarget_;
    }

    public void SetPhi(float angle)
    {
        // Pitch is clamped to mCameraLim, while yaw in SetTheta has no clamp and may grow past
        // 360.
        phiTarget_ = Mathf.Clamp(angle, ConstDefineMgr.Instance.mCameraLim.x, ConstDefineMgr.Instance.mCameraLim.y);
    }

    public void SetPhiImmediately(float angle)
    {
        SetPhi(angle);

        phi_ = phiTarget_;
    }

    public void SetTheta(float angle)
    {
        thetaTarget_ = angle;
    }

    public void SetThetaImmediately(float angle)
    {
        SetTheta(angle);

        theta_ = thetaTarget_;
    }

    public void SetTrackTarget(GameObject track)
    {
        target_ = track;
        // track must be non-null because GetComponent is called on it directly; targetActor_ stays
        // null when the object has no Actor, which disables FollowCharacterMove.
        targetActor_ = target_.GetComponent<Actor>();
    }
    public void ClearTrackTarget()
    {
        target_ = null;
        targetActor_ = null;
    }
    public void DirectToTargetPos()
    {
    }

    /// <summary>
    /// 获取摄像机
    /// </summary>
    public Camera GetCam()
    {
        return _mCam;
    }

    private void LateUpdate()
    {
        // Nothing is updated until a camera has been given and the component is enabled.
        if (_mCam == null || enabled == false)
            return;

        // Without a target the camera keeps whatever pose it last had.
        if (null != target_)
            UpdateTrackTarget();
    }

    private void OnDestroy()
    {
        GameMessage<MSG_PlayerJoinStick>.msgHandlers -= OnPlayerInput;
    }
    #endregion

    private void OnPlayerInput(MSG_PlayerJoinStick input)
    {
        //0-1之间，左右移动
        inputXYDelta_ = input.axis1;
        // New targets are computed from the current eased values rather than the previous targets,
        // so each input step is relative to where the camera is now.
        inputRadiusDelta_ = input.axis2;

        //旋转
        if (inputXYDelta_.x != 0)
            SetTheta(theta_ - inputXYDelta_.x * ConstDefineMgr.Instance.mCameraMove.x);

        // lockCamera blocks pitch and zoom, but the yaw change above is applied regardless of it.
        if (inputXYDelta_.y != 0 && !lockCamera)
            SetPhi(phi_ - inputXYDelta_.y * ConstDefineMgr.Instance.mCameraMove.y);

        if (inputRadiusDelta_ != 0 && !lockCamera)
            SetRadius(radius_ - inputRadiusDelta_ * ConstDefineMgr.Instance.mCameraMove.z * 0.1f);
    }
    
    private void UpdateTrackTarget()
    {
        theta_ = Mathf.SmoothDamp(theta_, thetaTarget_, ref smoothSpeedX_, smoothTimeX);
        phi_ = Mathf.SmoothDamp(phi_, phiTarget_, ref smoothSpeedY_, smoothTimeY);
        radius_ = Mathf.SmoothDamp(radius_, radiusTarget_, ref smoothSpeedR_, smoothTimeR);

        // The offset eases with the radius damping time so that height and zoom move together.
        offset_ = Vector3.SmoothDamp(offset_, offsetTarget_, ref smoothSpeedOffset_, smoothTimeR);
        
        Vector3 center = target_.transform.position + offset_;


        // An agent's baseOffset raises the transform above the ground, so it is subtracted to keep
        // the center at the character's feet plus offset_.
        NavMeshAgent ai = target_.GetComponent<NavMeshAgent>();

        if (ai != null)
            center.y -= ai.baseOffset;


        // Position is set before FollowCharacterMove, so a yaw change made there only shows on the
        // next frame; LookAt runs last so the view faces the center from the new position.
        _mCam.transform.position =  GetCameraPos(center);
        FollowCharacterMove();
        _mCam.transform.LookAt(center);
    }


    private Vector3 GetCameraPos(Vector3 targetPosition)
    {
        // phi_ is the elevation and theta_ the azimuth in the XZ plane, giving a unit vector; for
        // example, phi 0 and theta 0 give (1,0,0), and phi 90 gives (0,1,0).
        float x = Mathf.Cos(Mathf.Deg2Rad * phi_) * Mathf.Cos(Mathf.Deg2Rad * theta_);

        float y = Mathf.Sin(Mathf.Deg2Rad * phi_);

        float z = Mathf.Cos(Mathf.Deg2Rad * phi_) * Mathf.Sin(Mathf.Deg2Rad * theta_);

        Vector3 raycastDir = new Vector3(x, y, z);

        // The distance may be shortened so that scene geometry does not sit between the camera and
        // the target.
        float fixedRadius = GetFixedRadius(targetPosition, raycastDir);

        Vector3 result = targetPosition + raycastDir * fixedRadius;

        return result;
    }


    private float GetFixedRadius(Vector3 pos, Vector3 direction)
    {
        RaycastHit hit;

        // A 0.5-radius sphere is swept from the center outward for at most radius_ against the
        // Scene layer; on a hit the camera stops at the sphere's contact distance, otherwise it
        // sits at the full radius.
        if (Physics.SphereCast(pos, 0.5F, direction, out hit, radius_,LayerMasks.Scene))
            return hit.distance;
        else
            return radius_;
    }


    public void Resume()
    {
    }
	/// <summary>
	/// 跟随目标移动
	/// </summary>
	public void FollowCharacterMove()
    {
		// A follow state of 0 turns the auto-follow off.
		if(IndividualSetData.Instance.m_battleCameraFollowState == 0)
		{
			return;
		}

		if (targetActor_ == null)
		{
			return;
		}

        // Follow only acts while automatic pathing is running.
        if (AutoPath.isAutoPath == false)
		{
			return;
		}

		// Follow is skipped while yaw is still easing toward its target, so it does not fight
		// user rotation.
		if (Mathf.Abs(theta_ - thetaTarget_) > 0.01f)
		{
			return;
		}

		// A zero heading means the actor has no direction to follow.
		Vector3 teargetDir = targetActor_.GetTargetDir();
        if(teargetDir == Vector3.zero)
            return;

		// Both directions are flattened so that pitch does not affect the yaw comparison.
		Vector3 nCurCammeraDir = Vector3.ProjectOnPlane(_mCam.transform.forward, Vector3.up);
		Vector3 nTargetDir = Vector3.ProjectOnPlane(teargetDir, Vector3.up);

        if (nTargetDir == Vector3.zero)
            return;

		// A dot product below 0.999 means the headings differ by more than about 2.6 degrees.
		float dot = Vector3.Dot(nCurCammeraDir.normalized, nTargetDir.normalized);

		if(dot < 0.999f)
		{
			// In Unity's left-handed axes, a positive cross.y means the target heading lies
			// clockwise (to the right seen from above) of the camera forward, and lowering theta_
			// swings the view that way.
			Vector3 cross = Vector3.Cross(nCurCammeraDir, nTargetDir);
			//左边减
			if(cross.y > 0)
			{
				// SetThetaImmediately keeps theta_ equal to thetaTarget_, so the easing check
				// above does not block the next frame's step.
				SetThetaImmediately(theta_ - followSpeed);
			}
			else
			{
				SetThetaImmediately(theta_ + followSpeed);
			}

		}
	}
}
