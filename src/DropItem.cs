/*
 * Animates one dropped item through its life: an arc from a start point to its drop point, a snap
 * to the scene ground, an optional bob on the ground, a flight into the collecting actor, and a
 * short vanish before the object goes back to the resource manager. SetState only records the next
 * state. Update applies it on the following frame by running the new state's enter step and, for
 * Drop only, the old state's leave step, and then calls the current state's update each frame.
 * Init must run before DropAtPos, since it sets the name, the resource keys, and the effects and
 * sounds that later states play and OnDestroy stops.
 */
using ManyMgrs;
using UnityEngine;

public class DropItem : MonoBehaviour
{
    public enum eState
    {
        None = 0,
        Drop,
        OnGround,
        FlyToTarget,
        Vanish,
    };

    /// <summary>
    /// Unpacks a 32-bit ARGB value, with alpha in the top byte and blue in the lowest; for example,
    /// 0x80FF0000 gives r = 1, g = 0, b = 0 and a = 128/255.
    /// </summary>
    public static Color ColorFromStupidOldFormat(uint oldStyleColor)
    {
        Color nc = new Color();
        nc.b = (oldStyleColor & 0x000000FF) / 255.0f;
        nc.g = ((oldStyleColor & 0x0000FF00) >> 8) / 255.0f;
        nc.r = ((oldStyleColor & 0x00FF0000) >> 16) / 255.0f;
        nc.a = ((oldStyleColor & 0xFF000000) >> 24) / 255.0f;
        return nc;
    }

    public GameObject model;
    public GameObject dropEffectObj;
    
    public float onGroundJumpTime;
    public AnimationCurve onGroundJumpHeightCurve;
    public AnimationCurve onGroundJumpRotateCurve;

    public bool isDropRotate = true;
    public string vanishEffectAb;
    public string vanishEffectName;
    
    public string flyEffectAb;
    public string flyEffectName;

	public string dropSfxAb;
	public string dropSfxName;

	public string landSfxAb;
	public string landSfxName;

	public string vanishSfxAb;
	public string vanishSfxName;

	private float _mLabelSize = 3f;

	private bool _bIsNeraes = true;
	private eState curState;
	private eState nextState;
	private Camera cam;
	private Vector3 dropStart;
	private Vector3 dropPos;
	private AnimationCurve dropHeightCurve;
	private AnimationCurve dropRotCurve;
	private Vector3 modelDropRotateAxis;

	private GameObject targetActor;
	private float _mCurrJumpTime;
	private bool _mOnGround = false;
	private Vector3 modelScaleInit;

    private SfxInstance sfxDrop;
	private SfxInstance sfxLand;
	private SfxInstance sfxVanish;


    private float flyTime;

    private VisualEffect vanishInst;
    private float vanishTime;
    private bool vanishDone;
    private VisualEffect flyInst;

    private string _abPath;
    private string _resName;

    private int _serverId;
    public int _nBelongPlayer;
    /// <summary>
    /// Scales relative to the model scale cached in Awake, so a value of 1 restores the prefab size
    /// and repeated calls do not compound.
    /// </summary>
    public void SetModelScalar(float scalar)
    {
        if (model != null)
        {
            model.transform.localScale = modelScaleInit * scalar;
        }
    }

    public void Init(string dropname, string c, string abPath, string resName, int serverId, int nBelongPlayer = 0 )
    {
        // The first two characters of c are cut off, so c must be at least two long; with the
        // lowercase hex passed by PickUpCmds, "ff00ff00" becomes "[00ff00]" followed by the drop
        // name.
        name = string.Format("[{0}]{1}", c.Substring(2), dropname);
        _abPath = abPath;
        _resName = resName;
        _serverId = serverId;
        _nBelongPlayer = nBelongPlayer;

        vanishDone = false;
        _mOnGround = false;
        curState = nextState = eState.None;
        VisualEffectGroup group = VisualEffectGroup.Other;

        // targetActor here is whatever an earlier FlyToActor stored on this object; the effects
        // join the player group only when that object is the local actor.
        if (PlayerView.GetLocal().GetActor() != null && PlayerView.GetLocal().GetActor().gameObject == targetActor)
        {
            group = VisualEffectGroup.Player;
        }

        if (!string.IsNullOrEmpty(vanishEffectName))
        {
            // The vanish and fly effects are created up front, bound to their host and set to
            // loop; each plays only when its matching state is entered.
            vanishInst = ResourceManager<GameObject, VisualEffectManager>.GetInstance().CreateVisualEffect(vanishEffectAb, vanishEffectName, group, null);
            if (vanishInst != null)
            {
                var desc = vanishInst.VfxDescription;
                desc.bindActive = true;
                desc.bindRotate = true;
                desc.loop = true;
                vanishInst.VfxDescription = desc;
            }
        }

        if (!string.IsNullOrEmpty(flyEffectName))
        {
            flyInst = ResourceManager<GameObject, VisualEffectManager>.GetInstance().CreateVisualEffect(flyEffectAb, flyEffectName, group, null);
            if (flyInst != null)
            {
                var desc = flyInst.VfxDescription;
                desc.bindActive = true;
                desc.bindRotate = true;
                desc.loop = true;
                flyInst.VfxDescription = desc;
            }
        }

        if (!string.IsNullOrEmpty(dropSfxName))
        {
            sfxDrop = new SfxInstance(dropSfxAb, dropSfxName, GetSfxDesc());
        }

        if (!string.IsNullOrEmpty(landSfxName))
        {
            sfxLand = new SfxInstance(landSfxAb, landSfxName, GetSfxDesc());
        }

		if( dropEffectObj != null )
		{
			dropEffectObj.SetActive( true );
		}

		// UpdateFlyToTarget hides the model, so Init switches it back on.
		if (model != null && !model.activeSelf )
		{
			model.SetActive(true);
		}
    }
		
    public int GetServerId()
    {
        return _serverId;
    }

    public eState GetCutState()
    {
        return curState;
    }

    public int GetBelongPlayer()
    {
        return _nBelongPlayer;
    }

    public bool GetIsNeraes()
    {
        return _bIsNeraes;
    }

    public void SetIsNeraes(bool bIsNeraes)
    {
        _bIsNeraes = bIsNeraes;
    }

    public void SetCam(Camera camera)
	{
		cam = camera;
	}

	/// <summary>
	/// The drop itself starts on the next Update, not here.
	/// </summary>
	public void DropAtPos(Vector3 from, Vector3 pos)
	{
		dropPos = pos;
		dropStart = from;
		SetState(eState.Drop);
	}

	private void DoVanish()
	{
		SetState(eState.Vanish);
	}

	public Vector3 GetDropPos()
	{
		return dropPos;
	}

	public void FlyToActor(GameObject actor)
	{
		targetActor = actor;
		SetState(eState.FlyToTarget);
        // Once the item is being collected, the floating name label keyed "i" plus the server id
        // is released.
        if (ActorTitleShowMgr.Instance != null)
        {
            ActorTitleShowMgr.Instance.Release(string.Format("i{0}", (uint)_serverId));
        }
	}

	private void SetState(eState state)
	{
		nextState = state;
	}

	/// <summary>
	/// Enter steps run before the leave step, and only Drop has a leave step; a change to None runs
	/// no enter step.
	/// </summary>
	void DetectStateChange()
	{
		eState olds = curState;
		eState news = nextState;
		switch( news )
		{
		case eState.Drop:
			EnterDrop();
			break;
		case eState.Vanish:
			EnterVanish();
			break;
		case eState.OnGround:
			EnterGround();
			break;
		case eState.FlyToTarget:
			EnterFly();
			break;
		}

		switch( olds )
		{
		case eState.Drop:
			LeaveDrop();
			break;
		}
		curState = news;
	}

	void Awake()
	{
		cam = Camera.main;
		nextState = curState = eState.None;
		if (model != null)
		{
			modelScaleInit = model.transform.localScale;
		}
	}

	/// <summary>
	/// Only curState is reset, so a nextState left over from before re-runs its enter step on the
	/// next Update.
	/// </summary>
	void OnEnable()
	{
		curState = eState.None;
	}

	void Start()
	{
	}

    /// <summary>
    /// Each sound plays at most once, at full volume, halfway between 2D and 3D.
    /// </summary>
    private SfxDesc GetSfxDesc()
    {
        return new SfxDesc()
        {
            volume = 1f,
            maxPlayCnt = 1,
            spatialBlend = 0.5f
        };
    }

	void Update()
	{
		if (nextState != curState)
		{
			DetectStateChange();
		}

		switch (curState)
		{
		case eState.Drop:
			UpdateDrop();
			break;
        case eState.FlyToTarget:
			UpdateFlyToTarget();
			break;
		case eState.OnGround:
			UpdateOnGround();
			break;
		case eState.Vanish:
			UpdateVanish();
			break;
		}
	}

	private float dropTime;
	void EnterDrop()
	{
		// The midpoint key of the arc sits half the straight-line distance plus 3 above the
		// average of the two heights. Example: a drop 4 units long from y 0 to y 0 peaks at 0 +
		// (0.5 * 4 + 2) + 1 = 5.
		Vector3 dropOffset = dropPos - dropStart;
		float dist = dropOffset.magnitude;
		float cjumpHeight = 0.5f * dist + 2;

		dropHeightCurve = new AnimationCurve();
		dropHeightCurve.AddKey(0f, dropStart.y);
		dropHeightCurve.AddKey(0.5f, (dropStart.y + dropPos.y) * 0.5f + cjumpHeight + 1f);
		dropHeightCurve.AddKey(1f, dropPos.y);

		dropRotCurve = new AnimationCurve();
		dropRotCurve.AddKey(0f, 0f);
		// Random.Range with integers excludes the upper bound, so over the drop the model turns 3
		// or 4 full times (1080 or 1440 degrees).
		dropRotCurve.AddKey(1f, UnityEngine.Random.Range(3, 5) * 360);

		modelDropRotateAxis = UnityEngine.Random.insideUnitSphere;
		// The spin axis stays close to world X, with a random tilt.
		modelDropRotateAxis = Vector3.Normalize(modelDropRotateAxis * 0.5f + Vector3.right);

		dropTime = 0f;

        if (ActorTitleShowMgr.Instance != null)
        {
            ActorTitleShowMgr.Instance.AddItemName((uint)_serverId, name, transform);
        }
	}

	void LeaveDrop()
	{
		
	}

	void UpdateDrop()
	{
		dropTime += Time.deltaTime;
		// The drop lasts 0.8 seconds, and alpha passes 1 on the final frame.
		float alpha = dropTime / 0.8f;

		Vector3 v = Vector3.Lerp(dropStart, dropPos, alpha);
		v.y = dropHeightCurve.Evaluate(alpha);

		float rot = dropRotCurve.Evaluate(alpha);

		if (model != null && isDropRotate)
		{
			model.transform.rotation = Quaternion.AngleAxis(rot, modelDropRotateAxis);
		}

		// The model grows from zero to full size within the first tenth of the drop, about 0.08
		// seconds.
		SetModelScalar(Mathf.Min(alpha * 10f, 1f));

		// The final frame does not write the position; the object stays at its last arc point
		// until KeepOverGround snaps it to the ground during OnGround.
		if (alpha < 1.0f)
		{
			transform.position = v;
		}
		else
		{
			SetState(eState.OnGround);

			if (dropEffectObj != null)
			{
				dropEffectObj.SetActive(false);
			}
		}
	}

	void UpdateFlyToTarget()
	{
		// If the target is destroyed mid-flight, the item vanishes where it is.
		if (targetActor == null)
		{
			SetState(eState.Vanish);
			return;
		}

        flyTime += Time.deltaTime;

        Vector3 target = targetActor.transform.position + Vector3.up * 0.7f;
		Vector3 toTarget = target - transform.position;

		// Moves at 10 units per second toward a point 0.7 above the target's origin; the arrival
		// test below uses the distance measured before this move.
		transform.position = transform.position + toTarget.normalized * Time.deltaTime * 10;
		model.SetActive(false);

		float length = toTarget.magnitude;
		
		if (length <= 0.2f)
		{
			SetState(eState.Vanish);

            if (flyInst != null)
            {
                flyInst.Stop();
            }

		}
	}

	void OnDestroy()
	{
		if (vanishInst != null)
		{
            vanishInst.Stop();
		}
        vanishInst = null;

        if (flyInst != null)
        {
            flyInst.Stop();
        }
        flyInst = null;

        // Sounds that are still playing are not disposed here; only the references are dropped.
        if (sfxDrop != null && !sfxDrop.IsPlaying())
        {
            sfxDrop.Dispose();
        }
        sfxDrop = null;

		if (sfxLand != null && !sfxLand.IsPlaying())
		{
			sfxLand.Dispose();
		}
		sfxLand = null;

        if (ActorTitleShowMgr.Instance != null)
        {
            ActorTitleShowMgr.Instance.Release(string.Format("i{0}", (uint)_serverId));
        }
	}

	void EnterVanish()
	{
		// The vanish effect plays one unit up on the collector if there is one, and otherwise on
		// the item itself.
		if (vanishInst != null)
		{
            if (targetActor != null)
            {
                vanishInst.PlayOn(targetActor, Vector3.up);
            }
            else
            {
                vanishInst.PlayOn(gameObject, Vector3.up);
            }
		}

        if (sfxVanish != null)
        {
            sfxVanish.PlayAt(transform.position, Quaternion.identity, true);
        }

        vanishTime = 0f;
	}

	void UpdateVanish()
	{
        vanishTime += Time.deltaTime;
		// The release happens once, after 0.5 seconds in Vanish; vanishDone stays set until the
		// next Init.
		if (vanishTime > 0.5f && !vanishDone)
		{
			vanishDone = true;

            if (vanishInst != null)
            {
                vanishInst.Stop();
            }

            ResourceManager<UnityEngine.Object, ManyMgrs.SimpleGeneralResMgr>.GetInstance().Release(_abPath, _resName, this.gameObject);
		}
	}

	void EnterGround()
	{
		if (sfxLand != null)
		{
			sfxLand.PlayAt(transform.position, Quaternion.identity, true);
		}

		SetModelScalar( 1f );

		_mCurrJumpTime = 0;
	}

	void UpdateOnGround()
	{
		// The bob runs only when onGroundJumpTime is positive; after that time, pos goes above 1,
		// so the curves' wrap settings decide the pose.
		if (onGroundJumpTime > 0)
		{
			_mCurrJumpTime += Time.deltaTime;
			float pos = _mCurrJumpTime / onGroundJumpTime;

			float height = onGroundJumpHeightCurve.Evaluate(pos);
			model.transform.localPosition = new Vector3(model.transform.localPosition.x, height, model.transform.localPosition.z);

			float rotZ = onGroundJumpRotateCurve.Evaluate(pos);
			// Setting eulerAngles replaces the world rotation, so any spin left over from the drop
			// becomes a pure Z tilt.
			model.transform.eulerAngles = new Vector3(0f, 0f, rotZ);

			SetModelScalar( 1f );
		}

		KeepOverGround();
	}

    private void KeepOverGround()
    {
        // Ground snapping succeeds once per Init, and later frames keep that position.
        if (_mOnGround)
            return;
        RaycastHit rch;
        // Casts from 1000 units above straight down for 2000 units against scene layers and rests
        // the item 0.1 above the hit; with no hit, it tries again next frame.
        if (Physics.Raycast(transform.position + 1000f * Vector3.up, -Vector3.up, out rch, 2000, LayerMasks.Scene))
        {
            transform.position = rch.point + Vector3.up * 0.1f;
            _mOnGround = true;
        }
    }

    public bool isOnGround
    {
        get
        {
            return _mOnGround;
        }
    }

	void EnterFly()
	{
        // The drop effect is switched off, and the fly effect plays on the item itself.
        flyTime = 0f;

        if (dropEffectObj != null)
        {
            dropEffectObj.SetActive(false);
        }

        if (flyInst != null)
        {
            flyInst.PlayOn(gameObject, Vector3.zero);
        }
    }
}
