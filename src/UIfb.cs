/*
 * Holds three label references and has no behaviour of its own.
 */
using UnityEngine;

public class UIfb : MonoBehaviour {
    public UILabel mTitle;
    public UILabel mTime;
    public UILabel mTxt;
}
