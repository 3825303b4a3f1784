namespace Networking
{
    /// <summary>
    /// Why the gateway refused to create a role.
    /// </summary>
    public enum CreateRoleFailReason
    {
        FAIL_REASON_OVER_MAX_ROLE_PER_GATEWAY = 1,
        FAIL_REASON_OVER_MAX_ROLE_PER_ZONE = 2,
        FAIL_REASON_NAME_FILTER = 3,
        FAIL_REASON_NAME_EXIST = 4,
    }
}
