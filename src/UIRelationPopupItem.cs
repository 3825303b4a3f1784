/*
 * Holds the label that UIRelationPopup writes each action's text into.
 */
using UnityEngine;

public class UIRelationPopupItem : MonoBehaviour
{
    public UILabel lblDec;
}
