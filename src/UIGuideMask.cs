/*
 * Shows a pulsing, cut-out highlight for the newbie guide. A mask camera renders into a
 * RenderTexture that the guide's full-screen mask texture displays, and the mask widget copies the
 * guide circle's position and size. Init must run before SetEnable(true), because the texture size
 * is read from the guide object. Each scale-tween finish calls AnimOver, which counts plays,
 * pauses between cycles and switches everything off when the count is reached.
 */
using System.Collections;
using UnityEngine;

public class UIGuideMask : MonoBehaviour
{
	public Texture rtTex;

	public int mAnimCycleCount = 1;

	public int mAnimCountPerCycle = 2;

	private static UIGuideMask mInstance;

	public UIWidget mAnchor;

	private UINewbieGuide mUINewbie;

	public UIWidget mask;

	public Camera uiCamera;

	private UIWidget mAnchor_update;

	private Camera maskCamera;

	private TweenScale mTweenScale;

	private int mAnimCount;

	private float maskTexScale = 1f;

	public static UIGuideMask instance
	{
		get
		{
			return UIGuideMask.mInstance;
		}
	}

	private void Awake()
	{
		UIGuideMask.mInstance = this;
		// The first child's first child is the anchor, and its own first child is the mask widget,
		// so the prefab hierarchy must keep this shape.
		this.mAnchor = base.transform.GetChild(0).GetChild(0).GetComponent<UIWidget>();
		this.mask = base.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<UIWidget>();
		this.uiCamera = GameInit.instance.mTopCamera;
		this.maskCamera = base.transform.parent.GetComponent<Camera>();
		this.mTweenScale = this.mask.GetComponent<TweenScale>();
		EventDelegate eventDelegate = new EventDelegate(this, "AnimOver");
		EventDelegate.Parameter[] value = new EventDelegate.Parameter[]
		{
            new EventDelegate.Parameter(base.gameObject)
		};
		// The non-public parameter array is set through reflection so that AnimOver can be
		// registered as the tween's finish callback.
		eventDelegate.GetType().InvokeMember("mParameters", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.SetField, null, eventDelegate, new object[]
		{
            value
		});
		this.mTweenScale.onFinished.Add(eventDelegate);
		this.SetEnable(false);
	}

	public void AnimOver()
	{
		// With the defaults 2 × 1 = 2: the first finish gives count 1, so the tween replays; the
		// second gives count 2, so the mask switches off.
		int totalAnimCount = this.mAnimCountPerCycle * this.mAnimCycleCount;
		this.mAnimCount++;
		if (this.mAnimCount < totalAnimCount)
		{
			// A count that fills a whole cycle hides the full mask, stops the tween and waits 1.5
			// s before the next cycle. For example, with 3 cycles this happens at counts 2 and 4.
			if (this.mAnimCount % this.mAnimCountPerCycle == 0)
			{
				this.mUINewbie.mMaskFull.gameObject.SetActive(false);
				this.mTweenScale.enabled = false;
				base.StartCoroutine(this.WaitAnim());
			}
			else
			{
				this.BeginAnim();
			}
		}
		else
		{
			this.SetEnable(false);
		}
	}

	private IEnumerator WaitAnim()
	{
		yield return new WaitForSeconds(1.5f);
		this.mUINewbie.mMaskFull.gameObject.SetActive(true);
		this.BeginAnim();
		yield break;
	}

	private void BeginAnim()
	{
		this.mTweenScale.ResetToBeginning();
		this.mTweenScale.Play(true);
	}

	public void Init(UINewbieGuide uiNewbie)
	{
		this.mUINewbie = uiNewbie;
		this.maskCamera.enabled = true;
		this.maskCamera.orthographicSize = this.uiCamera.orthographicSize;
		// The circle parent becomes the source whose relative anchors SetSide copies onto mAnchor
		// on every UserUpdate.
		this.mAnchor_update = this.mUINewbie.mCircleParent;
	}

	public void Deinit()
	{
		this.SetEnable(false);
		this.mUINewbie = null;
	}

	public void UserUpdate()
	{
		if (base.enabled && this.mUINewbie != null)
		{
			this.mask.transform.localPosition = this.mUINewbie.mCircleSpr.transform.localPosition;
			this.mask.SetDimensions(this.mUINewbie.mCircleSpr.width, this.mUINewbie.mCircleSpr.height);
			this.SetSide(this.mAnchor, this.mAnchor_update);
			this.BeginAnim();
		}
	}

	private void SetSide(UIWidget anchor, UIWidget org)
	{
		// Returns early when all four relative anchors already match, so UpdateAnchors only runs
		// on a real change. A copy also zeroes each absolute offset.
		if (anchor.leftAnchor.relative == org.leftAnchor.relative && anchor.rightAnchor.relative == org.rightAnchor.relative && anchor.topAnchor.relative == org.topAnchor.relative && anchor.bottomAnchor.relative == org.bottomAnchor.relative)
		{
			return;
		}
		anchor.leftAnchor.relative = org.leftAnchor.relative;
		anchor.leftAnchor.absolute = 0;
		anchor.rightAnchor.relative = org.rightAnchor.relative;
		anchor.rightAnchor.absolute = 0;
		anchor.topAnchor.relative = org.topAnchor.relative;
		anchor.topAnchor.absolute = 0;
		anchor.bottomAnchor.relative = org.bottomAnchor.relative;
		anchor.bottomAnchor.absolute = 0;
		anchor.UpdateAnchors();
	}

	public void SetEnable(bool enable)
	{
		base.enabled = enable;
		this.maskCamera.enabled = enable;
		if (enable)
		{
			if (this.mUINewbie)
			{
				this.mUINewbie.mMaskFull.gameObject.SetActive(true);
			}
			// The render texture is maskTexScale times the full mask's size with no depth buffer.
			// A disable destroys it, so each enable allocates a fresh one.
			RenderTexture renderTexture = new RenderTexture((int)(this.mUINewbie.mMaskFull.width * this.maskTexScale), (int)(this.mUINewbie.mMaskFull.height * this.maskTexScale), 0);
			this.mUINewbie.mMaskFull.GetComponent<UITexture>().mainTexture = renderTexture;
			this.rtTex = renderTexture;
			this.maskCamera.targetTexture = renderTexture;
			this.UserUpdate();
		}
		else
		{
			if (this.mUINewbie)
			{
				this.mUINewbie.mMaskFull.gameObject.SetActive(false);
			}
			if (this.rtTex)
			{
				UnityEngine.Object.Destroy(this.rtTex);
				this.rtTex = null;
			}
			this.mTweenScale.enabled = false;
			base.StopAllCoroutines();
			// The play counter is reset so that the next enable starts a full set of cycles again.
			this.mAnimCount = 0;
		}
	}
}
