// The game's namespace for text links in GUI labels; the telegram list imports it and takes nothing from it.
namespace HNGUITextLinks
{
}
