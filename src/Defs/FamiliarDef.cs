namespace CrusadersGame.Defs
{
    public class FamiliarDef
    {
        public int GraphicID { get; private set; }
        public int GemCost { get; private set; }
        public string Name { get; private set; }
    }
}
