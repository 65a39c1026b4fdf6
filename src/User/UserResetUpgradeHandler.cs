using System;
using System.Collections.Generic;
using CrusadersGame.Defs;

namespace CrusadersGame.User
{
    public class UserResetUpgradeHandler
    {
        public IEnumerable<ResetTierDef> ResetTierDefs { get; private set; }
        public void PurchaseResetUpgrade(ResetUpgradeDef def, Action<ResetUpgradeDef, bool> onDone) { throw new NotImplementedException(); }
        public void ResetResetUpgrades(int resetCurrencyID, Action<bool, int> onDone) { throw new NotImplementedException(); }
    }
}
