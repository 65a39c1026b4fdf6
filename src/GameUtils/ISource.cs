/*
 * Something that can return a value of type T through GetAs.
 */
namespace CrusadersGame.GameUtils
{
    public interface ISource<T>
    {
        T GetAs();
    }
}
