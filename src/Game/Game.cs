// CASMainGame2DViewController names this namespace in its alias `using g = Game;`; nothing of the
// casino lives in it.
namespace Game
{
}
