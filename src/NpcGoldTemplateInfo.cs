/*
 * A plain record of per-tier NPC stat values, looked up by gold type. NpcGold reads it and adds
 * mRunSpeed to an NPC's currentRunSpeed after subtracting the previous tier's value.
 */
using UnityEngine;

public class NpcGoldTemplateInfo
{
    public int mExp;
    public int mLife;
    public int mLifeReplenish;
    public int mAttackRating;
    public int mDefense;
    public int mMinDamage;
    public int mMaxDamage;
    public int mTreasure;
    public int mWalkSpeed;
    public int mRunSpeed;
    public int mAttackSpeed;
    public int mCastSpeed;
    public int mSkill5ID;
    public int mSkill5Level;
    public int mFireResist;
    public int mColdResist;
    public int mLightingResist;
    public int mPoisonResist;
    public int mPhycicsResist;
    public int mGouHuoDrop;
    public string mName;
    public PropQuality mColor;
    public int mBloodType;
}
