/*
 * Base for the exchange tip panels. SetItem shows the commodity in mCurItemObj and appends a
 * description line to its name label: the prop's intro, or the pet's description when its data is
 * found. ShowUI swaps the content objects with the wait object, and Close resets the item display.
 */
using UnityEngine;
using Mall;

public class UIExchangeTipsBase : UIExchangeSubBase
{
    public UIExchangeItemBase mCurItemObj;
    public GameObject[] mDisplayObjs;

    public virtual void SetItem(Mall.CommodityItem item, params object[] p)
    {
        mCurItemObj.SetItem(item);
        // Any commodity that is not a PropItem is treated as a pet.
        if (item.CommodityType == eCommodityType.PropItem)
        {
            mCurItemObj.mProp.mPropName.text =
                string.Format("{0}\n[572508]{1}[-]", mCurItemObj.mProp.mPropName.text, item.PropItem.info.szIntro);
        }
        else
        {
            PetsSetting.PetsData pet = PetsSetting.GetDicPetBaseDataById(item.PetItem.petID);
            if (pet != null)
            {
                mCurItemObj.mProp.mPropName.text =
                    string.Format("{0}\n[572508]{1}[-]", mCurItemObj.mProp.mPropName.text, pet.petDesc);
            }
        }
        
    }

    protected void ShowUI(bool display)
    {
        for (int i = 0; i < mDisplayObjs.Length; i++)
        {
            mDisplayObjs[i].SetActive(display);
        }
        if (mWaitObj)
        {
            mWaitObj.SetActive(!display);
        }
    }

    public override void Close()
    {
        base.Close();
        mCurItemObj.ResetUI();
    }


}
