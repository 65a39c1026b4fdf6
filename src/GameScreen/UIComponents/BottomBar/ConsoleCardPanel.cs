using CrusadersGame.GameScreen;

namespace CrusadersGame.GameScreen.UIComponents.BottomBar
{
    public class ConsoleCardPanel
    {
        public Hero Hero { get; set; }
        public ConsoleHeroCardsDisplay CardDisplay { get; set; }
    }
}
