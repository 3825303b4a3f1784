using UnityEngine;
using LuaInterface;

/// <summary>
/// Base for end-of-match reward panels; UISettlement picks one by GetSettlementType and calls
/// OnCancel on every one when it closes.
/// </summary>
public class SettlementBase : MonoBehaviour
{
    protected UIBase mUiBase = null;
    /// <summary>
    /// 获取类型
    /// </summary>
    /// <returns></returns>
    public virtual SettlementType GetSettlementType()
    {
        return SettlementType.emType_None;
    }

    /// <summary>
    /// 初始化结算数据
    /// </summary>
    /// <param name="param"></param>
    public virtual void Init(UIBase uiBase, LuaTable param)
    {
        mUiBase = uiBase;
    }
    /// <summary>
    /// 按钮相应事件
    /// </summary>
    /// <param name="obj"></param>
    public virtual void OnClickEvent(GameObject obj)
    {
    }

    /// <summary>
    /// 关闭界面时，取消结算，释放数据
    /// </summary>
    public virtual void OnCancel()
    {
    }
}
