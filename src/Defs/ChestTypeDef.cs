namespace CrusadersGame.Defs
{
    public class ChestTypeDef
    {
        public int ID { get; private set; }
        public string Name { get; private set; }
        public int InventoryGraphicID { get; private set; }
    }
}
