/// <summary>
/// Game protocol codes the client sends: the query for a player's interaction menu (KQueryInteractionInfo).
/// </summary>
public enum GameProtocal
{
    GP_QUERY_INTERACTION_INFO = 90,
}
