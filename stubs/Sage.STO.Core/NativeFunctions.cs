// Stand-in for the report framework's Win32 wrappers (Sage.STO.Core).
namespace Sage.STO.Core
{
    public static class NativeFunctions
    {
    }
}
