namespace Syrovio.Dalieco.Backend.ViewModel
{
    using System;
    using System.Threading;

    /// <summary>
    /// State handed to the task that searches the Master Remote Control.
    /// </summary>
    public class TaskData
    {
        public TaskData(CancellationToken cancellation, TimeSpan startTimeSpan)
        {
            this.Cancellation = cancellation;
            this.StartTimeSpan = startTimeSpan;
        }

        public CancellationToken Cancellation { get; private set; }

        /// <summary>
        /// Gets the time to wait before the search starts.
        /// </summary>
        public TimeSpan StartTimeSpan { get; private set; }
    }
}
