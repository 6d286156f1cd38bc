/*
 * Pairs a CurrencyId, fixed after construction, with a publicly settable long amount.
 */
namespace MetaGame
{
    public class Currency
    {
        public Currency(CurrencyId currencyId, long amount)
        {
            Id = currencyId;
            Amount = amount;
        }

        public CurrencyId Id { get; private set; }
        public long Amount { get; set; }
    }
}
