// Imported by the game's files; nothing in it is used.
namespace CrusadersGame.States
{
}
