/*
 * An adventure's definition, holding the campaign it belongs to.
 */
namespace CrusadersGame.Defs
{
    public class AdventureDef
    {
        public CampaignDef CampaignDef { get; private set; }
    }
}
