namespace CrusadersGame.GameScreen.UIComponents.BottomBar
{
    /// <summary>Card panel of the bottom bar: the selected hero and the row of hero cards.</summary>
    public class ConsoleCardPanel : BottomBarPanel
    {
        public ConsoleCardPanel(CrusadersGameController gameController) : base(gameController)
        {
            CardDisplay = new ConsoleHeroCardsDisplay(gameController);
            addChild(CardDisplay);
        }

        public Hero Hero { get; private set; }
        public ConsoleHeroCardsDisplay CardDisplay { get; private set; }

        /// <summary>Shows a hero as the selected one.</summary>
        internal void Init(Hero hero)
        {
            Hero = hero;
            CardDisplay.Init(hero);
        }

        /// <summary>The card row spans the width less the unsafe margins at the sides.</summary>
        public override void Layout(int width, int height)
        {
            CardDisplay.X = GameSettings.UnsafeSpaceSide;
            CardDisplay.Layout(width - 2 * GameSettings.UnsafeSpaceSide, height);
        }
    }
}
