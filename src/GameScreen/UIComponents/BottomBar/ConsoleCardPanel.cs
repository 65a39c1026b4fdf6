using CrusadersGame.GameScreen;

namespace CrusadersGame.GameScreen.UIComponents.BottomBar
{
    public class ConsoleCardPanel
    {
        public Hero Hero { get; private set; }
        public ConsoleHeroCardsDisplay CardDisplay { get; private set; }
    }
}
