using System.Windows;

/// <summary>
/// Documentation for namespace Syrovio.Tools.Report.
/// </summary>
namespace Syrovio.Tools.Report
{
    /// <summary>
    /// Empty class that only carries namespace documentation; nothing references it.
    /// </summary>
    class NamespaceDoc
    {
    }
}
