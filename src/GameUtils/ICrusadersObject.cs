/*
 * An empty marker interface that declares no members.
 */
namespace CrusadersGame.GameUtils
{
    public interface ICrusadersObject
    {
    }
}
