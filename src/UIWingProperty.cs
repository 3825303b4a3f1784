/*
 * Fills one wing property row with a name, a current value and a next value. The arrow is shown
 * only when a next value exists.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class UIWingProperty : MonoBehaviour
{
    public UILabel propertyName;
    public UILabel currentValue;
    public UISprite arrow;
    public UILabel nextValue;

    public void SetData(string propertyName, string currentValue, string nextValue)
    {
        this.propertyName.text = propertyName;
        // Only the empty string is swapped for "0". A null value is not equal to string.Empty and
        // is passed on as it is.
        if (currentValue == string.Empty)
        {
            this.currentValue.text = "0";
        }
        else
        {
            this.currentValue.text = currentValue;
        }

        // An empty next value clears the label and hides the arrow.
        if (nextValue == string.Empty)
        {
            this.nextValue.text = "";
            this.arrow.gameObject.SetActive(false);
        }
        else
        {
            this.nextValue.text = nextValue;
            this.arrow.gameObject.SetActive(true);
        }
    }
}
