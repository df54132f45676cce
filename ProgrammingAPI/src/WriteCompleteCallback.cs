using Syrovio.Tuner4TRONIC.Common;

namespace ProgrammingAPI
{
    /// <summary>
    /// Delegate when the programming is completed
    /// </summary>
    /// <param name="programmingStatus">A value of type <see cref="ApplicationConstants.ReturnCode"/> to indicate the 
    /// programming status of the last operation</param>
    public delegate void WriteCompleteCallback(Syrovio.Tuner4TRONIC.Common.ApplicationConstants.ReturnCode programmingStatus);
}
