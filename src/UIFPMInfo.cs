/*
 * Holds the name, level and contribution labels that UIFamilyPosition fills for each candidate
 * row.
 */
using UnityEngine;

public class UIFPMInfo : UIFamilyMemberBaseInfo
{
    public UILabel mMmebrName;
    public UILabel mMemberLv;
    public UILabel mMemberContr;
}
