// Stand-in for the Gpm.Ui namespace: src only names it in a using directive.
namespace Gpm.Ui
{
    internal static class Marker
    {
    }
}
