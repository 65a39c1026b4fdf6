namespace CrusadersGame.Defs
{
    public class ResetTierDef
    {
        public int ResetCurrencyId { get; private set; }
    }
}
