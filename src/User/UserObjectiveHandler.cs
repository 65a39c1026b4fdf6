using System.Collections.Generic;
using System.Linq;
using CrusadersGame.Defs;
using CrusadersGame.Effects;
using CrusadersGame.GameScreen;

namespace CrusadersGame.User
{
    /// <summary>The objective in progress (the campaign): its favor, and the effects of the blessings bought with it.</summary>
    public class UserObjectiveHandler
    {
        private readonly ActiveCampaignData campaign;
        private readonly UserResetUpgradeHandler upgrades;
        private readonly List<Effect> applied = new List<Effect>();

        /// <summary>The campaign's favor; the first permanent one when the campaign names none.</summary>
        internal UserObjectiveHandler(ActiveCampaignData campaign, UserResetUpgradeHandler upgrades, CrusadersGameDataSet data)
        {
            this.campaign = campaign;
            this.upgrades = upgrades;
            ResetCurrency = data.GetResetCurrencyDefByID(campaign.Def.ResetCurrencyID) ?? data.ResetCurrencyDefines.First(def => def.IsPermanent);
        }

        public ResetCurrencyDef ResetCurrency { get; private set; }

        /// <summary>Takes the blessings' effects off the campaign and puts on those of the levels bought with the objective's favor.</summary>
        public void ReapplyEffects(CrusadersGameController controller)
        {
            applied.ForEach(effect => effect.UnApply());
            applied.Clear();
            foreach (ResetUpgradeDef upgrade in upgrades.ResetTierDefs.Where(tier => tier.ResetCurrencyId == ResetCurrency.ID).SelectMany(tier => tier.Upgrades).Where(upgrade => upgrade.Progress > 0))
            {
                var effect = new Effect(controller, new SimpleEffectSource(upgrade.Name), upgrade.GetEffectDef(), campaign);
                effect.CheckRequirementsAndApply();
                applied.Add(effect);
            }
        }
    }
}
