using UnityEngine;

/// <summary>
/// One server line in UIChangeline's list: its name and the sprite of its load.
/// </summary>
public class ChangeItem : MonoBehaviour
{
    public UILabel mChangeLab;
    public UISprite mChangeSpr;
}
