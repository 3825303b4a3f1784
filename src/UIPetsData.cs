/*
 * Carries which pets-page function to open, defaulting to skill learning when none is given.
 */
using UnityEngine;

/*创建自己数据类型
 * 自定义数据类型继承UIData
 */ 
public class UIPetsData : UIData {
  public  eFunctionType mWhichOpen = eFunctionType.Pet_LearnSkill;
    //构造
    public UIPetsData(eFunctionType open = eFunctionType.Pet_LearnSkill)
    {
        mWhichOpen = open;
    }
}
