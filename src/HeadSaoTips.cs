/*
 * Plays a non-looping sprite animation from the emotions atlas every three seconds while the
 * object is enabled, and hides the sprite once each playback ends. OnEnable starts the repeating
 * call and OnDisable cancels it. Update keeps the sprite at 80 by 50 and re-applies the speed
 * field whenever the animation's rate differs from it.
 */
using UnityEngine;

public class HeadSaoTips : MonoBehaviour
{
    public UISprite sprite;

    UISpriteAnimation mAnimation;
    public int speed = 30;

    void Start()
    {
        mAnimation = sprite.GetComponent<UISpriteAnimation>();
        mAnimation.framesPerSecond = speed;
        mAnimation.loop = false;
        sprite.atlas = Resources.Load<UIAtlas>("UI/emotions/emotionsAtlas");
    }
    void OnEnable()
    {
        // The first call fires with no delay, then repeats every 3 seconds.
        InvokeRepeating("OnHeadSaoTips", 0, 3.0f);
    }

    void OnHeadSaoTips()
    {
        sprite.gameObject.SetActive(true);
        mAnimation.ResetToBeginning();
    }

    void Update()
    {
		if(sprite.width!=80 || sprite.height!=50){
			sprite.width=80;
		 	sprite.height=50;
		}

        // The animation does not loop, so it stops after its last frame; the sprite stays hidden
        // until the next tick reactivates and rewinds it.
        if (false == mAnimation.isPlaying)
        {
            sprite.gameObject.SetActive(false);
        }

        if (mAnimation.framesPerSecond != speed)
        {
            mAnimation.framesPerSecond = speed;
        }
    }

    void OnDisable()
    {
        CancelInvoke("OnHeadSaoTips");
    }
}
