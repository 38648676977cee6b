// The game's namespace for its Unity helpers; the mask and character scripts import it.
namespace HNUnity
{
}
