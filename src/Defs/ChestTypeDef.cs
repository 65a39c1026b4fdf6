namespace CrusadersGame.Defs
{
    public class ChestTypeDef
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public int InventoryGraphicID { get; set; }
    }
}
