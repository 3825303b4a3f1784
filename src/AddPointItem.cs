/*
 * Drives one attribute row of the potency panel: a slider whose value is a potency amount divided
 * by a per-row total, plus add and remove buttons. InitSlider must run first to load the pet and
 * set final, potency and total. addValue then moves the slider by whole points, and ValueChange
 * turns the slider position back into useNum and has the UIPetAddPoint window clamp it against the
 * pet's unspent potency. getTargetPotency reports the value to send.
 */
using UnityEngine;
using System;

public class AddPointItem : UnityEngine.MonoBehaviour {
    public UILabel labName;
    public UILabel labfinal;
    public UILabel labAddNum;
    private int petId = -1;

    public GameObject btnLess;
    public GameObject btnAdd;

    public UISlider mAddSlider;
    public UISprite mLimitSpr;

    public int useNum;
    private int potency;//基础潜质
    private int final;//最终值
    private float total;//最大值
    private int basePotency;
    PetItem petItem;
    /// <summary>
    /// Points added in this row by the last ValueChange; addValue steps from this.
    /// </summary>
    private int tempFinal;//界面上的临时数值

    public void ClickEvent(GameObject obj)
    {
        string[] split = obj.name.Split(new char[] { '_' });
        switch (split[0])
        {
            case "btnLess":
                addValue(false,1);
                break;
            case "btnAdd":
                addValue(true,1);
                break;
        }
    }
    //增加潜力
    public void addValue(bool add,int addNum = 1)
    {
        int added = tempFinal;
        if (!add)//减潜力
        {
            added -= addNum;
        }
        else
        {
            added += addNum;
        }
        
        // An int sum over the float total gives a float ratio; e.g. final 20, tempFinal 3 plus
        // one, total 50 gives 24 / 50 = 0.48.
        mAddSlider.value = (added + final) / total;
    }
    //不加点时，根据限制条件进行设置
    public void InitSlider(int petid, int basePotecy, int finalPotency, int npotency)
    {
        useNum = 0;
        labAddNum.text = ""; 
        petId = petid;
        labfinal.text = finalPotency.ToString();
        final = finalPotency;
        this.potency = npotency;
        this.basePotency = basePotecy;
        petItem = Player.me.mPets.GetPetItemData(petId);
        PetsSetting.PetsData petSetting = PetsSetting.GetDicPetBaseDataById(petItem.petID);
        // E.g. base 30 and maxPotency 100 give total 90, and the limit sprite below gets 299 * 30
        // / 90 = 99 pixels.
        total = basePotecy + petItem.maxPotency * 0.6f;

        mLimitSpr.width = (int)(299 * (basePotecy / total));
        mAddSlider.value = finalPotency / total;

        // Integer division, so this is true once finalPotency reaches the truncated total, e.g. 50
        // / 50 = 1 for a total of 50.4; both buttons are then hidden.
        if (finalPotency / (int)total >= 1)
        {
            btnAdd.SetActive(false);
            btnLess.SetActive(false);
        }
    }

    public void ValueChange(UISlider slider)
    {
        float potencyAtSlider = total * slider.value;
        useNum = UIHelper.floatToInt(potencyAtSlider - final);
        tempFinal = useNum;
        // Slider at or below the committed value: clamp it back to final and show no bonus.
        if (useNum <= 0)
        {
            useNum = 0;
            slider.value = final / total;
            labAddNum.text = "";
            btnLess.SetActive(false);
        }
        else
        {
            labAddNum.text = "+" + useNum.ToString();
            btnLess.SetActive(true);
        }
        UIPetAddPoint panel = UIManager.Instance.GetUIByName("UIPetAddPoint") as UIPetAddPoint;
        if (panel != null)
        {
            if(panel.GetUsedNum() <= 0)
            {
                panel.ShowLessBtn(false);
            }
            if (petItem != null)
            {
                if (panel.GetUsedNum() >= petItem.GetLeftPotency())
                {
                    panel.ShowAddBtn(false);
                    // Pulls this row back by the overspend; e.g. 10 points left, other rows use 6
                    // and this row 7: excess 3, slider set to (final + 4) / total.
                    int excess = panel.GetUsedNum() - petItem.GetLeftPotency();
                    slider.value = (final + (useNum - excess)) / total;
                }
                else
                {
                    panel.ShowAddBtn(true);
                }
            }
            panel.ShowLeftQuecy();
            panel.ShowResetBtn(useNum);
        }
        if (slider.value >= 1)
        {
            btnAdd.SetActive(false);
        }
    }

    public int getTargetPotency()
    {
        int target = 0;
        if (useNum > 0)
        {
            // potency holds the pet's allocated points from InitSlider, so the target is the
            // current allocation plus pending points.
            target = useNum + potency;
        }
        else
        {
            target = potency;
        }
        return target;
    }

    public PetItem GetCurItem()
    {
        return petItem;
    }
}
