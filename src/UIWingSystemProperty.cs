/*
 * Fills one wing-system property row. Empty values are replaced with placeholder text.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class UIWingSystemProperty : MonoBehaviour
{
    public UILabel propertyName;
    public UILabel currentValue;
    public UISprite arrow;
    public UILabel nextValue;

    public void SetData(string propertyName, string currentValue, string nextValue)
    {
        this.propertyName.text = propertyName;
        // Only string.Empty becomes "0". A null value goes straight to the label.
        if (currentValue == string.Empty)
        {
            this.currentValue.text = "0";
        }
        else
        {
            this.currentValue.text = currentValue;
        }

        // An empty next value shows "--".
        if (nextValue == string.Empty)
        {
            this.nextValue.text = "--";
        }
        else
        {
            this.nextValue.text = nextValue;
        }
    }
}
