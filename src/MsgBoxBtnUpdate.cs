/*
 * Component that only holds one label reference, set in the inspector.
 */
using UnityEngine;

public class MsgBoxBtnUpdate : MonoBehaviour
{
    public UILabel btn;
}
