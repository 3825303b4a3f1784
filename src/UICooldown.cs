/*
 * Drives a countdown display. A Cooldown object is ticked from Update and reports back through
 * OnUpdate, which shows the remaining seconds and a fill mask, and through OnUpdateEnd, which
 * clears both and stops ticking. Set and Dec calls that succeed restart ticking and call a virtual
 * hook for subclasses.
 */
using UnityEngine;

public class UICooldown : MonoBehaviour
{
    [SerializeField] protected UISprite mMaskSprite;
    [SerializeField] protected UILabel mCDLabel;
    protected Cooldown _cooldown;
    /// <summary>
    /// While true, Update stops ticking the Cooldown; only OnUpdateEnd sets it, and only successful
    /// Set or Dec calls clear it.
    /// </summary>
    protected bool _isUpdateEnd = false;

	// Use this for initialization
	protected virtual void Awake() { 
        InitCooldown();
    }

    /// <summary>
    /// Virtual so UICooldownRecord can supply its own Cooldown through the same Awake; the null
    /// check keeps a single instance, and EndUpdate is called right after the handlers are
    /// attached.
    /// </summary>
    protected virtual void InitCooldown()
    {
        if (_cooldown == null)
        {
            _cooldown = new Cooldown();
            _cooldown.onUpdate += OnUpdate;
            _cooldown.onUpdateEnd += OnUpdateEnd;

            _cooldown.EndUpdate();
        }
    }

    public virtual void EndCurUpdate()
    { 
        if(_cooldown!=null)
            _cooldown.EndUpdate();
    }

    public bool isCooldown { get { return _cooldown.isCooldown; } }

    public void SetCDTime(float seconds) 
    {
        if (_cooldown != null && _cooldown.SetCDTime(seconds))
        {
            OnSetCDTime(seconds);
            _isUpdateEnd = false;
        }
    }

    public void DecCDTime(float seconds) 
    {
        if (_cooldown.DecCDTime(seconds))
        {
            OnDecCDTime(seconds);
            _isUpdateEnd = false;
        }
    }

    public void SetCDTime(float leftSeconds, float totalSeconds) 
    {
        if (_cooldown.SetCDTime(leftSeconds, totalSeconds))
        {
            OnSetCDTime(leftSeconds, totalSeconds);
            _isUpdateEnd = false;
        }
    }

    protected virtual void OnSetCDTime(float seconds) { }

    protected virtual void OnDecCDTime(float seconds) { }

    protected virtual void OnSetCDTime(float seconds, float totalSeconds) { }

	// Update is called once per frame
	protected virtual void Update () {
        if (!_isUpdateEnd)
        {
            _cooldown.Update();
        }
	}

    protected virtual void OnUpdate(float left, float totalTime)
    {
        if (mCDLabel != null)
        {
            // CeilToInt rounds up, so 2.3 seconds left shows 3 and 0.2 shows 1; the mask fill is
            // left over total, so 2.3 of 10 gives 0.23.
            mCDLabel.text = Mathf.CeilToInt(left).ToString();
        }
        if (mMaskSprite != null)
        {
            mMaskSprite.fillAmount = left / totalTime;
        }
    }

    protected virtual void OnUpdateEnd()
    {
        _isUpdateEnd = true;
        if (mCDLabel != null)
        {
            mCDLabel.text = "";
        }
        if (mMaskSprite != null)
        {
            mMaskSprite.fillAmount = 0;
        }
    }
}
