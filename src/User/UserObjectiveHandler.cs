using System;
using CrusadersGame.Defs;
using CrusadersGame.GameScreen;

namespace CrusadersGame.User
{
    public class UserObjectiveHandler
    {
        public ResetCurrencyDef ResetCurrency { get; private set; }
        public void ReapplyEffects(CrusadersGameController controller) { throw new NotImplementedException(); }
    }
}
