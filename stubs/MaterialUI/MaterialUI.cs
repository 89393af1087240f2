// Placeholder for the MaterialUI library, an outside UI kit that src/ imports (`using MaterialUI;`) but uses
// nothing from; no package registry serves it. This only makes the namespace exist.
namespace MaterialUI
{
    internal static class Placeholder
    {
    }
}
