using UnityEngine;
using FendeDex;

/// <summary>
/// A position slot of the family positions page (UIFamilyPosition): which position it is and
/// the parts that show its holder (job, head, level, name), the empty state and the dismiss
/// button.
/// </summary>
[System.Serializable]
public class PositionInfo
{
    public string position;
    public UISprite factionSpr;
    public UISprite headSpr;
    public UILabel levelLab;
    public UILabel nameLab;
    public GameObject infoObj;
    public GameObject nonObj;
    public GameObject dismissBtn;
}
