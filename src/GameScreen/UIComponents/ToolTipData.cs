using CrusadersGame.Defs;
using CrusadersGame.GameScreen;

namespace CrusadersGame.GameScreen.UIComponents
{
    /// <summary>What a tooltip says: a title and a description.</summary>
    public class ToolTipData
    {
        public ToolTipData(CrusadersGameController controller)
        {
        }

        internal string Title { get; private set; }
        internal string Description { get; private set; }

        /// <summary>The buff's name and what it does; the meaning of the two flags is not known.</summary>
        public void BuildFrom(BuffDef buff, bool flagA, bool flagB)
        {
            Title = buff.Name;
            Description = buff.Description;
        }
    }
}
