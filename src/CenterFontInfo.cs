/*
 * Component that only holds a state byte, a label, and its position and color tweens.
 */
using UnityEngine;

public class CenterFontInfo : MonoBehaviour
{
    public byte state;
    public UILabel lab;
    public TweenPosition tweenpos;
    public TweenColor tweencolor;
}
