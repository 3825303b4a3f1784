namespace Networking
{
    /// <summary>
    /// Commands of the shop protocol from the server (IBSHOP_PROTO_CS_HEADER.nCmd), starting at 1
    /// like the other protocol commands.
    /// </summary>
    public enum IBSHOP_S2C_PROTOCOL
    {
        emKIBSHOP_S2C_PROTO_SYNWARELIST = 1,    // 同步商品列表
        emKIBSHOP_S2C_PROTO_BUYSUCCESS,         // 购买成功
        emKIBSHOP_S2C_PROTO_BUYFAILURE,         // 购买失败
        emKIBSHOP_S2C_PROTO_SYNWARECOUNT,       // 同步商品数量
    }
}
