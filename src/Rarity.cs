namespace CrusadersGame
{
    public enum Rarity
    {
        Trash, Common, Value2, Value3, Value4, Value5
    }
}
