// Plain stand-in for the Zentator namespace: src only imports it (UICourseSelect, UILobbyTutorial).
namespace Zentator
{
}
