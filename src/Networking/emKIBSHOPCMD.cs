namespace Networking
{
    /// <summary>
    /// Commands of the shop protocol to the server (IBSHOP_PROTO_CS_HEADER.nCmd), starting at 1.
    /// </summary>
    public enum emKIBSHOPCMD
    {
        IBSHOP_CMD_GETWARELIST = 1,     // 请求商品列表
        IBSHOP_CMD_BUY,                 // 购买
    }
}
