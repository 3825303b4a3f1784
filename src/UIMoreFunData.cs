/*
 * Carries the erase-picture config id that UIMoreFun looks up when it opens.
 */
using UnityEngine;

public class UIMoreFunData : UIData
{
    public int id;

    public UIMoreFunData(int id)
    {
        this.id = id;
    }
}
