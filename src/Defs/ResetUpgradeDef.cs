namespace CrusadersGame.Defs
{
    public class ResetUpgradeDef
    {
        public ResetUpgradeCost Cost { get; private set; }
        public int Progress { get; set; }
    }
}
