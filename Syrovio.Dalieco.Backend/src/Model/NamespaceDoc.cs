namespace Syrovio.Dalieco.Backend.Model
{
    using System.Runtime.CompilerServices;

    /// <summary>
    /// The <see cref="NamespaceDoc"/> class is used for the documentation of the namespace.
    /// </summary>
    internal class NamespaceDoc
    {
    }                                                                                      
}
