// Plain stand-in for the Google Play Games plug-in's namespaces: src only imports them.
namespace GooglePlayGames
{
}

namespace GooglePlayGames.BasicApi
{
}
