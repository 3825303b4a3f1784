/*
 * A head effect that expires on a timer rather than with its target. Show sets a deadline
 * releaseTime seconds ahead, forces the position to the origin, applies the font and plays the
 * tween. The overridden validity check makes HeadBase.Update release it once the deadline passes.
 */
using UnityEngine;

public class LevelUp : HeadBase 
{
    public UIPlayTween playTween;

    public UIFont mFont;

    public float releaseTime = 1.0f;

    private float _mTimer;


    void Awake()
    {
        if (mFont == null)
        {
            //默认的
            mFont = Resources.Load<UIFont>("Font/font_2");
        }
    }
    public override void Show(Transform target, string val, Vector3 pos)
    {
        // With releaseTime 1.0 shown at Time.time 10, CheckInvaild turns true in the first frame
        // after 11.
        _mTimer = Time.time + releaseTime;

        pos = new Vector3(0, 0, 0);
        base.Show(target, val, pos);

        mContentLabel.bitmapFont = mFont;

        if (playTween != null)
        {
            playTween.Play(true);
        }
    }

    protected override string GetFormatContent()
    {
        // The format has no {0}, so val is dropped and the label always reads "C" in mFont.
        return "C";
    } 

    protected override bool CheckInvaild()
    {
        return _mTimer < Time.time;
    }
}
