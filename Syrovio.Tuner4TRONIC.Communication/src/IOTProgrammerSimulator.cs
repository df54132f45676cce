using System.Diagnostics.CodeAnalysis;

namespace Syrovio.Tuner4TRONIC.Communication
{
    /// <summary>
    /// Simulated programmer that exposes the ECG device it stands in for.
    /// </summary>
    public interface IOTProgrammerSimulator
    {
        IECGDevice ECGDevice { get; }

        /// <summary>
        /// Check if already reviewed for Dispose.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "Already reviewed.")]
        void Dispose();
    }
}
