/*
 * Layers a one-shot shake over the camera's current pose. Shake stores its parameters and
 * precomputes a small tilt rotation. LateUpdate then adds a sinusoidal offset along dir in camera
 * space and a blended rotation until the duration has passed. It uses unscaled time, so the shake
 * still plays while time scale is zero, and a new Shake call replaces any running one.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour 
{
    struct ShakeDesc
    {
        /// <summary>
        /// 摆动方向
        /// </summary>
        public Vector3 dir;
        /// <summary>
        /// 摆动频率
        /// </summary>
        public float shakeCnt;
        /// <summary>
        /// 摆动距离
        /// </summary>
        public float magOffset;
        /// <summary>
        /// 摆动幅度
        /// </summary>
        public float rotate;
        /// <summary>
        /// 摆动时间
        /// </summary>
        public float duration;
    }

    private ShakeDesc _mCurrShake;

    private float _mShakeElapsed = 0;

    private bool _mInShake = false;

    private Quaternion _mDstRotate;
    private Quaternion _mCurrRotate;

    private Camera _mCam;

    public bool IsInShake()
    {
        return _mInShake;
    }

    public void SetCamera(Camera cam)
    {
        _mCam = cam;
    }

    public Camera GetCam()
    {
        return _mCam;
    }

    public void Shake(Vector3 dir, int cnt, float magOffset, float rotate, float duration)
    {
        _mShakeElapsed = 0;
        _mCurrShake = new ShakeDesc();
        _mCurrShake.dir = dir;
        _mCurrShake.shakeCnt = cnt;
        _mCurrShake.magOffset = magOffset;
        _mCurrShake.rotate = rotate;
        _mCurrShake.duration = duration;
        _mInShake = true;

        // The angle is capped at 0.25 degrees in radians, and (sin·dir, cos) is a rotation about
        // dir by twice that angle; it is a unit quaternion only when dir has unit length.
        float tSin = Mathf.Sin(Mathf.Min(_mCurrShake.rotate, 0.25f * Mathf.Deg2Rad));
        float tCos = Mathf.Cos(Mathf.Min(_mCurrShake.rotate, 0.25f * Mathf.Deg2Rad));
        _mDstRotate = new Quaternion(tSin * _mCurrShake.dir.x, tSin * _mCurrShake.dir.y, tSin * _mCurrShake.dir.z, tCos);
        _mCurrRotate = Quaternion.identity;
    }

    void LateUpdate()
    {
        if (!_mInShake)
            return;

        _mShakeElapsed += Time.unscaledDeltaTime;

        // This produces shakeCnt full sine cycles across the duration; for example, 3 cycles over
        // 0.6 s give a 0.2 s period, and curAct ranges from −1 to 1.
        float curAct = Mathf.Sin(_mCurrShake.shakeCnt * _mShakeElapsed / _mCurrShake.duration * 2 * Mathf.PI);

        Vector3 localOffset = _mCurrShake.dir * curAct * _mCurrShake.magOffset;

        // Quaternion.Lerp clamps t to 0–1, so the rotation applies only in the positive half of
        // each cycle and is identity in the negative half.
        _mCurrRotate = Quaternion.Lerp(Quaternion.identity, _mDstRotate, curAct);

        // The frame that crosses the duration is still applied before the shake stops.
        if (_mShakeElapsed >= _mCurrShake.duration)
            _mInShake = false;


        // When no camera has been given, the main camera is used.
        if (null == _mCam)
            _mCam = Camera.main;

        if (null != _mCam)
        {
            // The offset is added to the current position rather than to a stored base, so it
            // stacks frame to frame unless something rewrites the camera pose every frame.
            _mCam.transform.position += _mCam.transform.TransformDirection(localOffset);
            _mCam.transform.rotation = _mCam.transform.rotation * _mCurrRotate;
        }
    }
}
