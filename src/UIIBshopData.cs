
//跳转到钻石商城 数据
public class UIIBshopData :UIData{
    public string mDisplay;
    /// <summary>
    /// The constructor always overwrites this default with the given type.
    /// </summary>
    public eFunctionType mOpenType = eFunctionType.IBShop_HotZone;
    public UIIBshopData(eFunctionType eType ,string str)
    {
        mOpenType = eType;
        mDisplay  = str;
    }  
}
