namespace CrusadersGame.Defs
{
    public class CampaignDef
    {
        public int ResetCurrencyID { get; private set; }
    }
}
