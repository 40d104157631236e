// Empty stand-ins for library namespaces that the game names only in using lines (no members are used):
// RSG (promises) and Facebook.Unity (Facebook SDK).
namespace RSG
{
}

namespace Facebook.Unity
{
}
