namespace CrusadersGame.GameScreen.UIComponents
{
    public class ColoredGameToolTip
    {

        public enum Position
        {
            Above
        }
    }
}
