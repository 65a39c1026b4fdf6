namespace CrusadersGame.Defs
{
    public class UpgradeDef
    {
        public int RequiredLevel { get; private set; }
    }
}
