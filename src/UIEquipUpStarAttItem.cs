/*
 * Inspector references for one attribute row: name, current value, increase marker and added
 * value.
 */
using UnityEngine;

public class UIEquipUpStarAttItem : MonoBehaviour
{
    public UILabel mAttName;
    public UILabel mAttNowValue;
    public GameObject mUpObj;
    public UILabel mAttAddValue;
}
