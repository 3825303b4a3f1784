/*
 * Displays one reward milestone on the activity-value bar: its icon, value label, ready and
 * claimed markers, and a segment bar whose size and fill are set by its owner.
 */
using UnityEngine;

public class ActivityProgressAward : MonoBehaviour {
	public UISprite spIcon;
	public UILabel lbValue;

	public GameObject completeObj;
	public GameObject gettedObj;

   
    public UISprite Background;
    public UISprite Foreground;
    public UIProgressBar ProgressBar;
    public UISprite BackgroundIcon;
    public UISprite HeadSprite;

    public void SetBarSpriteWidth(int rWidth, bool isFirst)
    {
        // The first segment subtracts half the head and icon widths. For example, rWidth 100, head
        // 20 and icon 30 give a foreground of 75 and a background of 77.
        if(isFirst)
        {
            Background.width = rWidth +2- HeadSprite.width / 2 - BackgroundIcon.width / 2;
            Foreground.width = rWidth - HeadSprite.width / 2 - BackgroundIcon.width / 2;
        }
        else
        {
            Background.width = rWidth  - BackgroundIcon.width;
            Foreground.width = rWidth - BackgroundIcon.width;
        }
    }

    public void SetBarValue(float value)
    {
        ProgressBar.value = value;
    }
}
