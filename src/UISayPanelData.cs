/*
 * Carries the text lines for a say panel.
 */
using UnityEngine;

public class UISayPanelData : UIData
{
    public string[] texts;
}
