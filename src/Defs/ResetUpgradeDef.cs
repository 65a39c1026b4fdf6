namespace CrusadersGame.Defs
{
    public class ResetUpgradeDef
    {
        public ResetUpgradeCost Cost { get; set; }
        public int Progress { get; set; }
    }
}
