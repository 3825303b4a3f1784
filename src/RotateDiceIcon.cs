/*
 * Drives a dice-roll display. BeginDice turns spinning of this transform and the per-icon
 * animations on or off. ShowRandomResult sets three dice faces and relabels the shared button.
 * OnEnable and OnDisable reset the button and stop the spin. The button's GameObject name switches
 * between beginDice and CloseRandom to mark which stage it is in.
 */
using UnityEngine;

public class RotateDiceIcon : MonoBehaviour
{
    public UITexturePalyAnim[] IconList;

    public UIMainGeneralItem beginBtn;

    public float offset=0.4f;

    bool canshow = false;

    void OnEnable()
    {
        beginBtn.mDes.text = StringsMgr.GetString("UITongPartyAnswerGame_DoDice");
        beginBtn.name = "beginDice";
        canshow = false;
    }

    void FixedUpdate()
    {
	    // The spin runs in FixedUpdate, so with offset 0.4 the transform turns 72 degrees per
	    // physics step, whatever the frame rate.
	    if (canshow ){
	        transform.Rotate (0,0,180*offset);
	    } 
    }
	
    public void BeginDice(bool show)
    {
        canshow = show;

        for (int i = 0; i < IconList.Length;i++)
        {
            IconList[i].enabled = show;
        }
    }

    /// <summary>
    /// Expects IconList to hold at least three entries, each with a UISprite, and each value to be
    /// a dice point from 1 to 6.
    /// </summary>
    public void ShowRandomResult(int dice1, int dice2, int dice3)
    {
        setIcon(IconList[0].GetComponent<UISprite>(), dice1);
        setIcon(IconList[1].GetComponent<UISprite>(), dice2);
        setIcon(IconList[2].GetComponent<UISprite>(), dice3);

        beginBtn.mDes.text = StringsMgr.GetString("G_MSGCENTREPAD_2");
        beginBtn.name = "CloseRandom";
    }
    
    /// <summary>
    /// Three sprite images cover six faces: each image serves two point values, told apart by a Z
    /// rotation of 0 or 180. For example, 2 uses the shared two-and-three image at 180 degrees and
    /// 3 uses it at 0. Values outside 1 to 6 leave the icon unchanged.
    /// </summary>
    void setIcon(UISprite icon, int points)
    {
        switch (points)
        {
            case 1:
                icon.spriteName = "icon_1和5點";
                icon.transform.localEulerAngles = new Vector3(0, 0, 180);
                break;

            case 2:
                icon.spriteName = "icon_2和3點";
                icon.transform.localEulerAngles = new Vector3(0, 0, 180);
                break;

            case 3:
                icon.spriteName = "icon_2和3點";
                icon.transform.localEulerAngles = new Vector3(0, 0, 0);
                break;

            case 4:
                icon.spriteName = "icon_4和6點";
                icon.transform.localEulerAngles = new Vector3(0, 0, 0);
                break;

            case 5:
                icon.spriteName = "icon_1和5點";
                icon.transform.localEulerAngles = new Vector3(0, 0, 0);
                break;

            case 6:
                icon.spriteName = "icon_4和6點";
                icon.transform.localEulerAngles = new Vector3(0, 0, 180);
                break;
        }
    }

    void OnDisable()
    {
        // Disabling the object always stops the spin and the icon animations.
        BeginDice(false);
    }
}
