using System;
using System.Collections.Generic;
using System.Linq;
using CrusadersGame.Defs;
using Server;
using UnityGameEngine.Utilities;

namespace CrusadersGame.User
{
    /// <summary>The player's blessings (levels kept on the data's blessings): purchases and resets through the game server.</summary>
    public class UserResetUpgradeHandler
    {
        private readonly UserData userData;

        /// <summary>Reads the blessings' levels of the server's details.</summary>
        internal UserResetUpgradeHandler(Dictionary<string, object> details, CrusadersGameDataSet data, UserData userData)
        {
            this.userData = userData;
            ResetTierDefs = data.ResetTierDefines;
            Dictionary<int, ResetUpgradeDef> upgrades = ResetTierDefs.SelectMany(tier => tier.Upgrades).ToDictionary(upgrade => upgrade.ID);
            foreach (var upgrade in CrusadersGameDataSet.ReadObjects(details, "reset_upgrades"))
            {
                upgrades[SafeRead.Int(upgrade, "id")].Progress = SafeRead.Int(upgrade, "level");
            }
        }

        public IEnumerable<ResetTierDef> ResetTierDefs { get; private set; }

        /// <summary>
        /// Asks the server for the level the caller has just added (Progress is already raised and the
        /// cost already taken from the balance). On success the balance is the server's and the
        /// blessings' effects are applied again; on failure the caller takes its step back.
        /// </summary>
        public void PurchaseResetUpgrade(ResetUpgradeDef def, Action<ResetUpgradeDef, bool> onDone)
        {
            ResetCurrencyDef currency = userData.ResetCurrencyHandler.GetResetCurrencyByID(def.ResetCurrencyID);
            double cost = def.Cost.GetCurrentCost(def.Progress - 1);
            Dictionary<string, object> response = GameServer.Instance.Call("purchase_reset_upgrade", new Dictionary<string, object>
            {
                { "reset_upgrade_id", def.ID },
                { "reset_currency_id", def.ResetCurrencyID },
                { "cost", cost },
            });
            bool success = SafeRead.Bool(response, "success");
            if (success)
            {
                currency.CurrentAmount = SafeRead.Double(response, "amount");
                userData.ObjectiveHandler.ReapplyEffects(userData.ActiveCampaignData.GameController);
            }
            onDone(def, success);
        }

        /// <summary>Sets the favor's blessings back to level 0 and refunds what they cost; calls back (success, the favor's id).</summary>
        public void ResetResetUpgrades(int resetCurrencyID, Action<bool, int> onDone)
        {
            Dictionary<string, object> response = GameServer.Instance.Call("reset_reset_upgrades", new Dictionary<string, object>
            {
                { "reset_currency_id", resetCurrencyID },
            });
            bool success = SafeRead.Bool(response, "success");
            if (success)
            {
                ResetCurrencyDef currency = userData.ResetCurrencyHandler.GetResetCurrencyByID(resetCurrencyID);
                currency.CurrentAmount = SafeRead.Double(response, "amount");
                currency.AmountSpent = 0;
                foreach (ResetUpgradeDef upgrade in ResetTierDefs.Where(tier => tier.ResetCurrencyId == resetCurrencyID).SelectMany(tier => tier.Upgrades))
                {
                    upgrade.Progress = 0;
                }
            }
            onDone(success, resetCurrencyID);
        }
    }
}
