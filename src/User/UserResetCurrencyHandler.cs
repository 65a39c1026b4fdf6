using System;
using CrusadersGame.Defs;

namespace CrusadersGame.User
{
    public class UserResetCurrencyHandler
    {
        public ResetCurrencyDef GetResetCurrencyByID(int id) { throw new NotImplementedException(); }
        public void ConvertResetCurrency(int fromCurrencyID, int toCurrencyID) { throw new NotImplementedException(); }
    }
}
