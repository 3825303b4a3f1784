/*
 * Shows the head-up text "B" at a fixed screen position with a bitmap font and an optional tween.
 * It reports itself invalid once releaseTime seconds have passed since Show.
 */
using UnityEngine;

public class TaskFinish : HeadBase
{
	public UIPlayTween playTween;
    public UIFont mFont;
    void Awake()
    {
        if (mFont == null)
        {
            mFont = Resources.Load<UIFont>("Font/font_1");
        }
    }
	
	public float releaseTime = 1f;
    private float _mTimer;
	
	public override void Show(Transform target, string val, Vector3 pos)
	{
		_mTimer = Time.time + releaseTime;
        // The caller's position is ignored and replaced by (339, 109, 0).
        pos = new Vector3(339f, 109f, 0f);
		base.Show(target, val, pos);
        mContentLabel.bitmapFont = mFont;
        if (playTween != null) playTween.Play(true);
	}
	
	protected override string GetFormatContent()
	{
		return "B";
	}
	
	protected override bool CheckInvaild()
	{
		return _mTimer < Time.time;
	}


}
