/*
 * Adds to IDaliUnit an ECGDevice property, and declares Dispose here as well as inheriting it from
 * IDisposable through IProgrammer.
 */
using System.Diagnostics.CodeAnalysis;

namespace Syrovio.Tuner4TRONIC.Communication
{
    public interface IDaliUnitSimulator : IDaliUnit, IProgrammer
    {
        IECGDevice ECGDevice { get; }

        /// <summary>
        /// Check if already reviewed for Dispose.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "Already reviewed.")]
        void Dispose();
    }
}
