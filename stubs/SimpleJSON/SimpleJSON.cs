// Placeholder for the SimpleJSON library, an outside JSON parser that src/ imports (`using SimpleJSON;`) but uses
// nothing from; no package registry serves it. This only makes the namespace exist.
namespace SimpleJSON
{
    internal static class Placeholder
    {
    }
}
