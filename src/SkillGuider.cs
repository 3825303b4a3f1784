/*
 * Shows a skill aiming indicator. Init stores the guider data, then LoadRes instantiates the
 * prefab at ResPath under this object on the first call and reuses it on later calls. While
 * enabled, the component listens for joystick messages, turns the camera-relative stick direction
 * into a flat world direction, and points the indicator opposite to it. GetPos reads back a point
 * along that reversed facing, and GuiderValid picks a tint that subclasses apply by overriding
 * OnChangeColor.
 */
using UnityEngine;

public class SkillGuider : MonoBehaviour
{
    protected Transform mResTrans;
    protected Material mResMat;
    public Transform resTransform { get { return mResTrans; } }

    protected Vector3 mMeshSize = Vector3.one;
    protected GuiderData mGuiderData;

    protected Color mResDefaultColor = Color.white;

    /// <summary>
    /// Must be set before Init, because LoadRes loads the prefab from this path.
    /// </summary>
    public string ResPath
    {
        get;
        set;
    }

    void OnEnable()
    {
        GameMessage<MSG_SkillGuiderJoystic>.msgHandlers += OnJoystickMsg;
    }

    void OnDisable()
    {
        GameMessage<MSG_SkillGuiderJoystic>.msgHandlers -= OnJoystickMsg;
    }

    void OnJoystickMsg(MSG_SkillGuiderJoystic msg)
    {
        // Stick x/y become world x/z. After rotating by the camera, y is zeroed so a tilted camera
        // cannot point the direction into or out of the ground.
        Vector3 tmpDir = new Vector3(msg.pos.x, 0, msg.pos.y);
        tmpDir = msg.cam.TransformDirection(tmpDir);
        tmpDir.y = 0;
        JoystickMsg(tmpDir, msg);
    }

    protected virtual void JoystickMsg(Vector3 dir, MSG_SkillGuiderJoystic msg)
    {
        // The indicator faces away from the stick. GetPos negates forward again, so its point lies
        // in the stick direction.
        mResTrans.forward = -dir.normalized;
    }

    public virtual void Init(GuiderData data)
    {
        mGuiderData = data;
        LoadRes();
        gameObject.SetActive(true);
    }

    protected void LoadRes()
    {
        if (mResTrans == null)
        {
            mResTrans = Instantiate(Resources.Load<GameObject>(ResPath)).transform;
            mResTrans.SetParent(transform, false);

            // Renderer.material gives this renderer its own material instance, so recolouring does
            // not touch other objects that share the asset.
            mResMat = mResTrans.GetComponentInChildren<Renderer>().material;
            mMeshSize = GameObjectUtil.GetMeshSize(mResTrans.gameObject);
        }
        mResTrans.gameObject.SetActive(true);
    }

    public virtual void DisableGuider()
    {
        if (mResTrans != null)
        {
            mResTrans.gameObject.SetActive(false);
            // Restores the default colour so the next showing does not start red.
            OnChangeColor(mResDefaultColor);
        }
        gameObject.SetActive(false);
    }

    public void Release()
    {
        mResMat = null;
        Destroy(gameObject);
    }

    public virtual Vector3 GetPos()
    {
        if (mResTrans == null)
        {
            return Vector3.zero;
        }
        // With maxDistance 10 the point lies 5 units from the indicator along -forward, which is
        // the direction set in JoystickMsg.
        return -mResTrans.forward * mGuiderData.maxDistance * 0.5f + mResTrans.position;
    }

    public void GuiderValid(MSG_SklGuiderState msg)
    {
        if (msg.valid)
        {
            OnChangeColor(mResDefaultColor);
        }
        else
        {
            OnChangeColor(Color.red);
        }
    }

    protected virtual void OnChangeColor(Color col)
    {
    }
}
