/*
 * Supplies a monster's special-handler overrides, given the monster and the session controller.
 */
namespace CrusadersGame.GameScreen
{
    public interface IMonsterOverrides
    {
        MonsterSpecialHandlerOverrides GetOverrides(Monster monster, CrusadersGameController controller);
    }
}
