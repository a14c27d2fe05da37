// Stand-in for the diagnostics namespace that part 002 imports (LS1.Core.Diagnostics); nothing in it
// is called, so it holds only this marker, which makes the namespace exist.
namespace LS1.Core.Diagnostics
{
    internal static class NamespaceMarker
    {
    }
}
