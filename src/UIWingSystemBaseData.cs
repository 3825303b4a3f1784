/*
 * Open data for the wing window that carries which function type to open.
 */
using UnityEngine;

public class UIWingSystemBaseData : UIData
{
    public eFunctionType mOpenType = eFunctionType.Wing;

    public UIWingSystemBaseData(eFunctionType eType)
    {
        mOpenType = eType;
    }
}
