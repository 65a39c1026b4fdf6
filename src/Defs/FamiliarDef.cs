namespace CrusadersGame.Defs
{
    public class FamiliarDef
    {
        public int GraphicID { get; set; }
        public int GemCost { get; set; }
        public string Name { get; set; }
    }
}
