using CrusadersGame;

namespace CrusadersGame.Defs
{
    public class BuffDef
    {
        public int ID { get; private set; }
        public string Name { get; private set; }
        public int InventoryGraphic { get; private set; }
        public int InventoryAmount { get; private set; }
        public bool WaitForInventoryDecrement { get; private set; }
        public bool HasUseCounts { get; private set; }
        public Rarity RarityValue { get; private set; }
    }
}
