/*
 * Stretches a background frame to fit a given content height: the side and center sprites are
 * scaled on y, and the bottom piece is moved down to match.
 */
using UnityEngine;

public class UIAotoBG : MonoBehaviour {
    public UISprite leftSprite;
    public UISprite rightSprite;
    public UISprite centerBg;
    public GameObject bottomObj;

    float offset = 148;
    public void ReCalcSize(int sizeY)
    {
        // For sizeY 100, the bottom sits at y 48, the sides scale to 225 on y and the center to
        // 235.
        bottomObj.transform.localPosition = new Vector3(bottomObj.transform.localPosition.x, offset - sizeY, bottomObj.transform.localPosition.z);
        leftSprite.transform.localScale = new Vector3(leftSprite.transform.localScale.x, sizeY + 125, leftSprite.transform.localScale.z);
        rightSprite.transform.localScale = new Vector3(rightSprite.transform.localScale.x, sizeY + 125, rightSprite.transform.localScale.z);
        centerBg.transform.localScale = new Vector3(centerBg.transform.localScale.x, sizeY + 135, centerBg.transform.localScale.z);
    }

}
