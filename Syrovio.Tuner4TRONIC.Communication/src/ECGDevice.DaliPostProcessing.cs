/*
 * Steps through queued DALI post-processing commands one completion at a time: while the page's
 * queue holds items, each completion starts the next one, and once it is null or empty the handler
 * detaches itself and advances the ECG state machine according to the final result.
 */
using System;
using System.Linq;
using Syrovio.Tuner4TRONIC.Communication.MemoryBanks;
using Syrovio.Tuner4TRONIC.Communication.StateMachine;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.Communication
{
  /// <summary>
  /// Represents an ECG device (on which the tag is placed).
  /// </summary>
  internal partial class ECGDevice : ControlGearBase, IECGDevice, IEquatable<IECGDevice>
  {
    #region event Method

    private void DaliPostProcessing_ProcessCompleted(
       object sender,
       PageProcessArgs e)
    {
      if (daliCommandsProcessingPage.DaliCommandItemQueue != null && daliCommandsProcessingPage.DaliCommandItemQueue.Any())
      {
        daliCommandsProcessingPage.CreateDaliSequenceItemForProcessing();
      }
      else
      {
        daliCommandsProcessingPage.ProcessCompleted -= DaliPostProcessing_ProcessCompleted;
        // Results other than Completed or Failed leave the state untouched after unsubscribing.
        if (e.Result == PageProcessResult.Completed)
        {
          this.UpdateState(ECGStatesAction.ExecutePostProcessingDaliCommandsComplete);
        }
        else if (e.Result == PageProcessResult.Failed)
        {
          this.UpdateState(ECGStatesAction.TerminateProgramming);
        }
      }
    }
    #endregion
    /// <summary>
    /// Property bag with no validation; unset members keep their type defaults, such as null for
    /// DaliID.
    /// </summary>
    public class ProgramData
    {
      public byte Address { get; set; }
      public byte Bank { get; set; }
      public bool Dali { get; set; }
      public string DaliID { get; set; }
      public byte DaliValue { get; set; }
      public byte Value { get; set; }
      public int Instance { get; set; }
    }
  }
}
