namespace Networking
{
    /// <summary>
    /// Tags of the script-call stream (RPCProto): a call starts with RPC_CALL_CMD and the
    /// FUNCTION_NAME, then one tagged value per argument, and ends with RPC_CMD_END.
    /// </summary>
    public enum TLV_Types
    {
        RPC_CALL_CMD = 1,
        FUNCTION_NAME,
        NIL,
        TRUE,
        FALSE,
        BYTE,
        SHORT,
        UNSIGNED_SHORT,
        INTEGER,
        UNSIGNED_INTEGER,
        FLOAT,
        DOUBLE,
        STRING,
        RPC_CMD_END,
    }
}
