/*
 * Shows the cost of an ability title level: the battle points needed, plus one pooled entry per
 * material with owned and required amounts. While doing so it works out in _mCanUp whether every
 * requirement is met, and a null level hides the cost content and shows MaxLvlObj instead. The
 * upgrade button asks the server script to upgrade from the player's current level. A material
 * click rebuilds an item from a name string and shows its tip.
 */
using UnityEngine;
using Networking;
using System;

public class UIABTCost : MonoBehaviour
{
    public UILabel mNeedPoint;
    public GameObject mCostTemp;
    public UIGrid mCostGrid;
    public UILabel costLabDes;  
    public GameObject[] ContentObjs;
    public GameObject MaxLvlObj;  

    ItemObjectPool<UIMainGeneralItem> _mObjPool;
    bool _mCanUp;

    public void UpdateShow(AbilityTitle data)
    {
        if (_mObjPool == null)
        {
            // The pool is created on first use and reused afterwards; ReleaseAll returns earlier
            // entries before new ones are taken.
            _mObjPool = new ItemObjectPool<UIMainGeneralItem>(mCostTemp, mCostGrid.transform, 0);
        }
        _mCanUp = true;
        _mObjPool.ReleaseAll();
        if (data != null)
        {
            int curNum = Player.me.curBattlePoint;
            // _mCanUp starts true and any shortfall clears it. For example, 80 battle points
            // against a minimum of 100 makes it false.
            if (data.minPoint > curNum)
            {
                _mCanUp = false;
            }
            mNeedPoint.text = UIHelper.GetOwnCostNumShowString(Player.me.curBattlePoint, data.minPoint);

            int costPos = 0;
            foreach (AbilityTitle.EnhMat it in data.enhMatrial)
            {
                curNum = ItemManager.instance.GetItemNumInBag(it.index);
                if (it.cost > curNum)
                {
                    _mCanUp = false;
                }
                UIMainGeneralItem costItem = _mObjPool.Get(false);
                costItem.mDes.text = UIHelper.GetOwnCostNumShowString(curNum, it.cost);
                Item baseItem = ItemSetting.CreateItem(it.index);
                costItem.name = baseItem.index.ToString();

                DynamicAtlasMgr.Instance.SetUISprite(costItem.mIcon, baseItem.info.szIconImage);
                costPos++;
                costItem.gameObject.SetActive(true);
            }

            if (data.enhMatrial.Length <= 0)
            {
                if (costLabDes) costLabDes.text = "消耗道具:     無";
            }
            else
            {
                if (costLabDes) costLabDes.text = "消耗道具:";
            }

            // The grid is laid out on its next update rather than immediately.
            mCostGrid.repositionNow = true;
        }
        else
        {
            SetDefault();
            _mCanUp = true;
        }
    }

    private void SetDefault()
    {
        for (int i = 0; i < ContentObjs.Length; i++)
        {
            ContentObjs[i].SetActive(false);
        }
        MaxLvlObj.SetActive(true);
    }

    public void OnClickUpBtn()
    {
        RemoteProcedureCall.CallServerScript("AbilityTitleCmd", "ApplyUpGrade", Player.me.GetNpc().GetCurABTitleLevel());
        ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().PlayUIAudio(4048);
    }

    public void OnClickMatrial(string sName)
    {
        // Expects at least four comma-separated integers in the order genre, detail type,
        // particular, level. Fewer parts or a non-number makes the parse throw.
        string[] name = sName.Split(new char[] { ',' });
        ItemIndex it = new ItemIndex() { nGenre = int.Parse(name[0]), nDetailType = int.Parse(name[1]), nParticular = int.Parse(name[2]), nLevel = int.Parse(name[3]) };
        Item ti = ItemSetting.CreateItem(it);
        UIManager.Instance.ShowTips(ti);
    }
}
