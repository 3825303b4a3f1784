// Stands in for the game server, which is not rebuilt: the exchange (module 2 of the mall).
partial class Game
{
    void Exchange(byte message, PbMessage body)
    {
    }
}
