using CrusadersGame;

namespace CrusadersGame.Defs
{
    public class BuffDef
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public int InventoryGraphic { get; set; }
        public int InventoryAmount { get; set; }
        public bool WaitForInventoryDecrement { get; set; }
        public bool HasUseCounts { get; set; }
        public Rarity RarityValue { get; set; }
    }
}
