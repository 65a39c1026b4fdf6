using System;
using CrusadersGame.Defs;
using CrusadersGame.GameScreen;

namespace CrusadersGame.GameScreen.UIComponents
{
    public class ToolTipData
    {
        public ToolTipData(CrusadersGameController controller) { }
        public void BuildFrom(BuffDef buff, bool flagA, bool flagB) { throw new NotImplementedException(); }
    }
}
