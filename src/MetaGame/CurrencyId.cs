/*
 * Lists the meta-game's currencies; Coins, value zero, is the only one.
 */
namespace MetaGame
{
    public enum CurrencyId
    {
        Coins,
    }
}
