using System.Runtime.CompilerServices;

/// <summary>
/// Documentation for namespace Syrovio.Tools.Definitions.
/// </summary>
namespace Syrovio.Tools.Definitions
{
    /// <summary>
    /// Empty class that only carries namespace documentation; nothing references it.
    /// </summary>
    class NamespaceDoc
    {
    }
}
