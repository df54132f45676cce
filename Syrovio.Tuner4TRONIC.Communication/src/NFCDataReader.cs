/*
 * Provides the reader side of NFC tag operations. Each public method calls one abstract read or
 * present step that a subclass implements, then turns the outcome into one of the declared events.
 * A step counts as successful only when it returns true (or Ok) and the base OperationStatus is
 * FEIGStatus.OK. Most methods run their step on a new background thread kept in
 * currentRunningThread, so handlers run on that worker thread; two methods run on the caller's
 * thread instead. Every Raise helper except RaiseNoMemoryBanksToBeRead checks
 * IsCurrentOperationStopped. The constructor clears that flag, StopOperation sets it, and nothing
 * in this class clears it again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Syrovio.Tools.Logging;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;


namespace Syrovio.Tuner4TRONIC.Communication
{
  /// <summary>
  /// The wrappers read base.OperationStatus right after each abstract step returns, so a step that
  /// returns true while the status is not OK still ends in a failure event.
  /// </summary>
  public abstract class NFCDataReader : NFCCommunicationBase
  {

    /// <summary>
    /// Supplies the sub-device list that IsNFCDeviceAlreadyProgrammedOffline searches for MSK-0,
    /// and is handed to the base class to find the MSK memory bank index.
    /// </summary>
    private ECGDescription ecgDescription;
    private enum PageAction
    {
      Query,
      QueryUpdateConfiguration,
      GetTuningFactor,
      GetOperatingCurrent,
      None
    }



    /// <summary>
    /// Raised through RaiseReadProgress with the total number of MPC properties and the number read
    /// so far; (12, 3) means three of twelve have been read. Nothing in this class raises it except
    /// that helper.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design",
    "CA1009:DeclareEventHandlersCorrectly", Justification = "Reviewed and discussed with SYROVIO")]
    #region Events
    public event MPCPropLevelProgressHandler ReadOperationProgress;

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design",
    "CA1009:DeclareEventHandlersCorrectly", Justification = "Reviewed and discussed with SYROVIO")]
    public event Action ReadComplete;

    /// <summary>
    /// This event and ReadFailedTag are used only by ReadTagContentDataToTagObject. The other read
    /// wrappers report through ReadComplete and ReadFailed.
    /// </summary>
    public event Action ReadCompleteTag;

    /// <summary>
    /// Raised in place of ReadComplete when a full memory-bank read of an NFCv2Tag succeeds but
    /// leaves MemoryBanks null or empty.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design",
    "CA1009:DeclareEventHandlersCorrectly", Justification = "Reviewed and discussed with SYROVIO")]
    public event Action NoMemoryBanksToBeRead;

    /// <summary>
    /// Its argument wraps eepromDataReceivedCollection together with PageProcessResult.Completed.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design",
    "CA1009:DeclareEventHandlersCorrectly", Justification = "Reviewed and discussed with SYROVIO")]
    public event Action<NFCProcessArgs> ReadCompleteForVerification;

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design",
    "CA1009:DeclareEventHandlersCorrectly", Justification = "Reviewed and discussed with SYROVIO")]
    public event Action ReadFailed;

    public event Action ReadFailedTag;

    /// <summary>
    /// Raised only when ReadAllMemoryBanksToTagObject reports
    /// NFCECGProgrammingAndReadingStatus.CRCError.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design",
    "CA1009:DeclareEventHandlersCorrectly", Justification = "Reviewed and discussed with SYROVIO")]
    public event Action CRCErrorDetectedInMemoryBank;

    #endregion
    /// <summary>
    /// Raised only through RaiseProcessCompleted, with this reader as the sender.
    /// </summary>
    public event EventHandler<PageProcessArgs> ProcessCompleted;

    /// <summary>
    /// Raised only through RaiseResponseReceived, which wraps an int in ValueEventArgs.
    /// </summary>
    public event EventHandler<ValueEventArgs> ResponseReceived;

    public NFCDataReader(ECGDescription ecgDescription, INFCUnit nfcProgrammer, NFCTagInfo nfcTagInfo)
      : base(nfcProgrammer, nfcTagInfo)
    {
      this.ecgDescription = ecgDescription;
      this.IsCurrentOperationStopped = false;
    }

    /// <summary>
    /// Holds the most recently started background read. Each Read or Present call replaces it, so
    /// StopOperation can only interrupt the last one started.
    /// </summary>
    Thread currentRunningThread;
    /// <summary>
    /// Interrupts the running background read, if any, and sets the stopped flag. Once the flag is
    /// set, every Raise method except RaiseNoMemoryBanksToBeRead stays silent, so no completion or
    /// failure is reported for the stopped read.
    /// </summary>
    public void StopOperation()
    {
      try
      {
        if ((currentRunningThread != null) && (currentRunningThread.IsAlive))
        {
          // Interrupt takes effect only when the thread blocks in a wait, sleep or join. A thread
          // busy computing keeps going, and any event it later raises is muted by the flag.
          currentRunningThread.Interrupt();
        }
        this.IsCurrentOperationStopped = true;
      }
      catch (ThreadAbortException abortException)
      {
        LogBook.Add(LogType.ERROR, abortException);
      }
    }

    #region Read Ops. on Tag

    /// <summary>
    /// Runs on the caller's thread and blocks until the subclass step returns. Unlike the threaded
    /// wrappers, it checks the stopped flag before choosing an event. The exception path skips that
    /// check, but RaiseReadFailed still honours the flag.
    /// </summary>
    public void ReadDeviceIdentificationRegisterDataToTagObject(INFCTag nfcTag)
    {
      try
      {
        bool successful = ReadDeviceIdentificationRegisterToTagObject(nfcTag);
        if (!IsCurrentOperationStopped)
        {
          if (successful && base.OperationStatus == FEIGStatusInfo.FEIGStatus.OK)
          {
            RaiseReadComplete();
          }
          else
          {
            RaiseReadFailed();
          }
        }
      }
      catch (Exception ex)
      {
        LogBook.Add(LogType.ERROR, ex);
        RaiseReadFailed();
      }
    }

    /// <summary>
    /// Follows the same synchronous pattern as ReadDeviceIdentificationRegisterDataToTagObject,
    /// using the access-code presentation step instead of a register read.
    /// </summary>
    public void PresentAccessCodeDataToTagObject(INFCTag nfcTag)
    {
      try
      {
        bool successful = PresentAccessCodeToTagObject(nfcTag);
        if (!IsCurrentOperationStopped)
        {
          if (successful && (base.OperationStatus == FEIGStatusInfo.FEIGStatus.OK))
          {
            RaiseReadComplete();
          }
          else
          {
            RaiseReadFailed();
          }
        }
      }
      catch (Exception ex)
      {
        LogBook.Add(LogType.ERROR, ex);
        RaiseReadFailed();
      }
    }

    /// <summary>
    /// Returns as soon as the thread starts. The result arrives only as ReadComplete or ReadFailed,
    /// raised on the worker thread.
    /// </summary>
    public void ReadStatusRegisterDataToTagObject(INFCTag nfcTag)
    {
      currentRunningThread = new Thread(() =>
        {
          try
          {
            bool successful = ReadStatusRegisterToTagObject(nfcTag);
            if (successful && (base.OperationStatus == FEIGStatusInfo.FEIGStatus.OK))
            {
              RaiseReadComplete();
            }
            else
            {
              RaiseReadFailed();
            }
          }
          catch (ThreadAbortException abortException)
          {
            LogBook.Add(LogType.ERROR, abortException);
          }
          catch (Exception ex)
          {
            LogBook.Add(LogType.ERROR, ex);
            RaiseReadFailed();
          }
        });
      currentRunningThread.Start();
    }

    /// <summary>
    /// Uses the same threading as the other readers but reports through ReadCompleteTag and
    /// ReadFailedTag, so listeners of ReadComplete never see this read.
    /// </summary>
    public void ReadTagContentDataToTagObject(INFCTag nfcTag)
    {
      currentRunningThread = new Thread(() =>
        {
          try
          {
            bool successful = ReadTagContentToTagObject(nfcTag);
            if (successful && (base.OperationStatus == FEIGStatusInfo.FEIGStatus.OK))
            {
              RaiseReadCompleteTag();
            }
            else
            {
              RaiseReadFailedTag();
            }
          }
          catch (ThreadAbortException abortException)
          {
            LogBook.Add(LogType.ERROR, abortException);
          }
          catch (Exception ex)
          {
            LogBook.Add(LogType.ERROR, ex);
            RaiseReadFailedTag();
          }
        });
      currentRunningThread.Start();
    }

    /// <summary>
    /// Uses the same background pattern as ReadStatusRegisterDataToTagObject, filling the tag's
    /// table of content.
    /// </summary>
    public void ReadTableOfContentDataToTagObject(INFCTag nfcTag)
    {
      currentRunningThread = new Thread(() =>
        {
          try
          {
            bool successful = ReadTableOfContentToTagObject(nfcTag);
            if (successful && (base.OperationStatus == FEIGStatusInfo.FEIGStatus.OK))
            {
              RaiseReadComplete();
            }
            else
            {
              RaiseReadFailed();
            }
          }
          catch (ThreadAbortException abortException)
          {
            LogBook.Add(LogType.ERROR, abortException);
          }
          catch (Exception ex)
          {
            LogBook.Add(LogType.ERROR, ex);
            RaiseReadFailed();
          }
        });
      currentRunningThread.Start();
    }

    /// <summary>
    /// Uses the same background pattern again, this time for the control register.
    /// IsNFCDeviceAlreadyProgrammedOffline later reads ProgrammingRequestRegister from that
    /// register.
    /// </summary>
    public void ReadControlRegisterDataToTagObject(INFCTag nfcTag)
    {
      currentRunningThread = new Thread(() =>
        {
          try
          {
            bool successful = ReadControlRegisterToTagObject(nfcTag);
            if (successful && (base.OperationStatus == FEIGStatusInfo.FEIGStatus.OK))
            {
              RaiseReadComplete();
            }
            else
            {
              RaiseReadFailed();
            }
          }
          catch (ThreadAbortException abortException)
          {
            LogBook.Add(LogType.ERROR, abortException);
          }
          catch (Exception ex)
          {
            LogBook.Add(LogType.ERROR, ex);
            RaiseReadFailed();
          }
        });
      currentRunningThread.Start();
    }

    /// <summary>
    /// Uses a status enum instead of a bool so that password mismatch and CRC errors get their own
    /// events.
    /// </summary>
    public void ReadAllMemoryBanksDataToTagObject(INFCTag nfcTag)
    {
      currentRunningThread = new Thread(() =>
          {
            try
            {
              var result = ReadAllMemoryBanksToTagObject(nfcTag);
              // If the result is Ok but OperationStatus is not OK, this test fails and none of the
              // later branches match, so the read ends in ReadFailed.
              if ((result == NFCECGProgrammingAndReadingStatus.Ok) && (base.OperationStatus == FEIGStatusInfo.FEIGStatus.OK))
              {
                // Only an NFCv2Tag is checked for an empty bank list. Any other tag type goes
                // straight to ReadComplete.
                if (nfcTag is NFCv2Tag)
                {
                  if (((NFCv2Tag)nfcTag).MemoryBanks == null || ((NFCv2Tag)nfcTag).MemoryBanks.Count == 0)
                  {
                    RaiseNoMemoryBanksToBeRead();
                    // Returning here skips ReadComplete, so listeners receive exactly one of the
                    // two events.
                    return;
                  }
                }

                RaiseReadComplete();
              }
              else if (result == NFCECGProgrammingAndReadingStatus.RFPasswordMismatch)
              {
                // A password mismatch is reported as a failed RF unlock through the base helper,
                // not as ReadFailed.
                RaiseRFPasswordUnlockStatus(false);
              }
              else if (result == NFCECGProgrammingAndReadingStatus.CRCError)
              {
                RaiseCRCErrorDetectedInMemoryBank();
              }
              else
              {
                RaiseReadFailed();
              }
            }
            catch (ThreadAbortException abortException)
            {
              LogBook.Add(LogType.ERROR, abortException);
            }
            catch (Exception ex)
            {
              LogBook.Add(LogType.ERROR, ex);
              RaiseReadFailed();
            }
          });
      currentRunningThread.Start();
    }

    /// <summary>
    /// Passes the caller's allocation to the subclass unchanged. Completion is reported through the
    /// same ReadComplete and ReadFailed pair.
    /// </summary>
    public void ReadMonitoringDataMemoryBankDataToTagObject(MPCPropertyAllocation monitoringDataParameterActualAllocation,
                                                          INFCTag nfcTag)
    {
      currentRunningThread = new Thread(() =>
        {
          try
          {
            bool successful = ReadMonitoringDataMemoryBankToTagObject(monitoringDataParameterActualAllocation, nfcTag);
            if (successful && (base.OperationStatus == FEIGStatusInfo.FEIGStatus.OK))
            {
              RaiseReadComplete();
            }
            else
            {
              RaiseReadFailed();
            }
          }
          catch (ThreadAbortException abortException)
          {
            LogBook.Add(LogType.ERROR, abortException);
          }
          catch (Exception ex)
          {
            LogBook.Add(LogType.ERROR, ex);
            RaiseReadFailed();
          }
        });
      currentRunningThread.Start();
    }

    public void ReadResetFailureCountersSupportedMemoryBankDataToTagObject(INFCTag nfcTag)
    {
      currentRunningThread = new Thread(() =>
        {
          try
          {
            bool successful = ReadResetFailureMonitoringDataMemoryBankToTagObject(nfcTag);
            if (successful && (base.OperationStatus == FEIGStatusInfo.FEIGStatus.OK))
            {
              RaiseReadComplete();
            }
            else
            {
              RaiseReadFailed();
            }
          }
          catch (ThreadAbortException abortException)
          {
            LogBook.Add(LogType.ERROR, abortException);
          }
          catch (Exception ex)
          {
            LogBook.Add(LogType.ERROR, ex);
            RaiseReadFailed();
          }
        });
      currentRunningThread.Start();
    }

    /// <summary>
    /// Raises the same completion events as the reads, so a listener cannot tell a forced update
    /// from a read by the event alone.
    /// </summary>
    public void ForceMemoryBankUpdatesData(INFCTag nfcTag)
    {
      currentRunningThread = new Thread(() =>
        {
          try
          {
            bool successful = ForceMemoryBankUpdates(nfcTag);
            if (successful && (base.OperationStatus == FEIGStatusInfo.FEIGStatus.OK))
            {
              RaiseReadComplete();
            }
            else
            {
              RaiseReadFailed();
            }
          }
          catch (ThreadAbortException abortException)
          {
            LogBook.Add(LogType.ERROR, abortException);
          }
          catch (Exception ex)
          {
            LogBook.Add(LogType.ERROR, ex);
            RaiseReadFailed();
          }
        });
      currentRunningThread.Start();
    }

    /// <summary>
    /// Only OperatingCurrentFactor and TuningFactor start a thread. Any other parameter type
    /// returns at once without raising any event, so a caller waiting for ReadComplete or
    /// ReadFailed gets neither.
    /// </summary>
    public void QueryParameter(ApplicationConstants.ParameterType parameterType, INFCTag nfcTag)
    {
      switch (parameterType)
      {
        case ApplicationConstants.ParameterType.OperatingCurrentFactor:
        case ApplicationConstants.ParameterType.TuningFactor:
          break;
        default:
          return;
      }

      currentRunningThread = new Thread(() =>
        {
          try
          {
            bool successful = ReadMPCPropertyFromECG(parameterType, nfcTag);
            if (successful && (base.OperationStatus == FEIGStatusInfo.FEIGStatus.OK))
            {
              RaiseReadComplete();
            }
            else
            {
              RaiseReadFailed();
            }
          }
          catch (ThreadAbortException abortException)
          {
            LogBook.Add(LogType.ERROR, abortException);
          }
          catch (Exception ex)
          {
            LogBook.Add(LogType.ERROR, ex);
            RaiseReadFailed();
          }
        });
      currentRunningThread.Start();
    }

    /// <summary>
    /// Holds byte values keyed by Int16 and is passed to NFCProcessArgs by
    /// RaiseReadCompleteForVeficiation.
    /// </summary>
    private Dictionary<Int16, byte> eepromDataReceivedCollection = new Dictionary<Int16, byte>();
    //========================= NFC Password Methods ===========================
    public bool IsNFCDeviceAlreadyProgrammedOffline(ApplicationConstants.ProgrammingModes programmingMode,
                                           INFCTag nfcTag)
    {
      try
      {
        // FirstOrDefault yields null when no sub-device is named MSK-0 (case ignored), and that
        // null is passed on to GetPasswordFromNFC2Device.
        var mskSupported = ecgDescription.SubDevices.FirstOrDefault(x => x.PgmName.Equals("MSK-0", StringComparison.OrdinalIgnoreCase));

        int index = base.GetMSKPageMemoryBankIndex(ecgDescription);
        // The cast runs before the NFCv2Tag check below, so any other tag type throws here. The
        // exception is logged and the method returns false.
        var memoryBank = ((NFCv2Tag)nfcTag).MemoryBanks[index];
        // The bytes are reversed before conversion, so on a little-endian machine they are read as
        // big-endian. For example, {0x00,0x00,0x01,0x02} becomes 0x00000102, which is 258.
        UInt32 passwordValue = BitConverter.ToUInt32(GetPasswordFromNFC2Device(programmingMode, mskSupported, memoryBank).Reverse().ToArray(), 0);

        if (nfcTag is NFCv2Tag && index >= 0)
        {
          var indexListForProgrammableMemoryBank = base.GetMemoryIndicesFromBitMask(
            ((NFCv2Tag)nfcTag).ControlRegister.ProgrammingRequestRegister);
          // Returns true only when the MSK bank's index is among the indices flagged in
          // ProgrammingRequestRegister and the stored password is non-zero. Every other path,
          // exceptions included, returns false.
          if (indexListForProgrammableMemoryBank.Contains(index))
          {
            return (passwordValue != 0);
          }
        }
      }
      catch (Exception ex)
      {
        LogBook.Add(LogType.ERROR, ex);
      }
      return false;
    }

    /// <summary>
    /// Reports through RaiseRFPasswordUnlockStatus for both outcomes; only an unexpected exception
    /// falls back to ReadFailed.
    /// </summary>
    public void PresentRFPasswordToReader(INFCTag nfcTag, int passwordIndex)
    {
      currentRunningThread = new Thread(() =>
        {
          try
          {
            bool successful = PresentRFPassword(passwordIndex);
            if (successful && (base.OperationStatus == FEIGStatusInfo.FEIGStatus.OK))
            {
              RaiseRFPasswordUnlockStatus(true);
            }
            else
            {
              RaiseRFPasswordUnlockStatus(false);
            }
          }
          catch (ThreadAbortException abortException)
          {
            LogBook.Add(LogType.ERROR, abortException);
          }
          catch (Exception ex)
          {
            LogBook.Add(LogType.ERROR, ex);
            RaiseReadFailed();
          }
        });
      currentRunningThread.Start();
    }

    /// <summary>
    /// Works like PresentRFPasswordToReader, except the step receives the tag instead of a password
    /// index.
    /// </summary>
    public void PresentAccessCodeToReader(INFCTag nfcTag)
    {
      currentRunningThread = new Thread(() =>
        {
          try
          {
            bool successful = PresentRFAccessCode(nfcTag);
            if (successful && (base.OperationStatus == FEIGStatusInfo.FEIGStatus.OK))
            {
              RaiseRFPasswordUnlockStatus(true);
            }
            else
            {
              RaiseRFPasswordUnlockStatus(false);
            }
          }
          catch (ThreadAbortException abortException)
          {
            LogBook.Add(LogType.ERROR, abortException);
          }
          catch (Exception ex)
          {
            LogBook.Add(LogType.ERROR, ex);
            RaiseReadFailed();
          }
        });
      currentRunningThread.Start();
    }

    /// <summary>
    /// Runs synchronously with no events and no try/catch, so exceptions from the base call reach
    /// the caller. The same holds for SwitchOnRfToTeader.
    /// </summary>
    public void SwitchOffRfToReader()
    {
      SwitchOffRf();
    }

    public void SwitchOnRfToTeader()
    {
      SwitchOnRf();
    }

    #endregion

    #region Protected Methods

    /// <summary>
    /// Passes both counts straight through and does not check that mpcPropsRead stays within
    /// totalmpcProperties.
    /// </summary>
    protected void RaiseReadProgress(int totalmpcProperties, int mpcPropsRead)
    {
      if (this.ReadOperationProgress != null && !IsCurrentOperationStopped)
      {
        this.ReadOperationProgress(totalmpcProperties, mpcPropsRead);
      }
    }

    protected void RaiseReadComplete()
    {
      if (this.ReadComplete != null && !IsCurrentOperationStopped)
      {
        this.ReadComplete();
      }
    }

    protected void RaiseReadCompleteTag()
    {
      if (this.ReadCompleteTag != null && !IsCurrentOperationStopped)
      {
        this.ReadCompleteTag();
      }
    }

    /// <summary>
    /// Does not check IsCurrentOperationStopped, so this event still fires after StopOperation.
    /// </summary>
    protected void RaiseNoMemoryBanksToBeRead()
    {
      if (this.NoMemoryBanksToBeRead != null)
      {
        this.NoMemoryBanksToBeRead();
      }
    }
    /// <summary>
    /// Each call builds a new NFCProcessArgs marked Completed around eepromDataReceivedCollection.
    /// </summary>
    protected void RaiseReadCompleteForVeficiation()
    {
      if (this.ReadCompleteForVerification != null && !IsCurrentOperationStopped)
      {
        this.ReadCompleteForVerification(new NFCProcessArgs(PageProcessResult.Completed, this.eepromDataReceivedCollection));
      }
    }
    /// <summary>
    /// Forwards the caller's args unchanged, with this reader as the sender.
    /// </summary>
    protected void RaiseProcessCompleted(PageProcessArgs args)
    {
      if (this.ProcessCompleted != null && !IsCurrentOperationStopped)
      {
        this.ProcessCompleted(this, args);
      }
    }

    protected void RaiseReadFailed()
    {
      if (this.ReadFailed != null && !IsCurrentOperationStopped)
      {
        this.ReadFailed();
      }
    }

    protected void RaiseReadFailedTag()
    {
      if (this.ReadFailedTag != null && !IsCurrentOperationStopped)
      {
        this.ReadFailedTag();
      }
    }

    protected void RaiseCRCErrorDetectedInMemoryBank()
    {
      if (this.CRCErrorDetectedInMemoryBank != null && !IsCurrentOperationStopped)
      {
        this.CRCErrorDetectedInMemoryBank();
      }
    }

    /// <summary>
    /// Wraps the value in a new ValueEventArgs on every call.
    /// </summary>
    protected void RaiseResponseReceived(int value)
    {
      if (this.ResponseReceived != null && !IsCurrentOperationStopped)
      {
        this.ResponseReceived(this, new ValueEventArgs(value));
      }
    }
    #endregion

    #region Abstract Methods
    /// <summary>
    /// Each step runs on the thread its wrapper chooses, which for most wrappers is a background
    /// thread. A true return counts as success only together with an OK OperationStatus, and an
    /// exception thrown by a step becomes a failure event.
    /// </summary>
    protected abstract bool ReadDeviceIdentificationRegisterToTagObject(INFCTag nfcTag);
    protected abstract bool PresentAccessCodeToTagObject(INFCTag nfcTag);
    protected abstract bool ReadStatusRegisterToTagObject(INFCTag nfcTag);
    protected abstract bool ReadTagContentToTagObject(INFCTag nfcTag);
    protected abstract bool ReadTableOfContentToTagObject(INFCTag nfcTag);
    protected abstract bool ReadControlRegisterToTagObject(INFCTag nfcTag);
    protected abstract bool ForceMemoryBankUpdates(INFCTag nfcTag);
    /// <summary>
    /// Returns a status instead of a bool so the wrapper can tell RFPasswordMismatch and CRCError
    /// apart from other failures.
    /// </summary>
    protected abstract NFCECGProgrammingAndReadingStatus ReadAllMemoryBanksToTagObject(INFCTag nfcTag);

    protected abstract bool ReadMonitoringDataMemoryBankToTagObject(MPCPropertyAllocation monitoringDataParameterActualAllocation,
                                                                  INFCTag nfcTag);
    protected abstract bool ReadResetFailureMonitoringDataMemoryBankToTagObject(INFCTag nfcTag);
    /// <summary>
    /// QueryParameter calls this only with OperatingCurrentFactor or TuningFactor, since it filters
    /// out every other type first.
    /// </summary>
    protected abstract bool ReadMPCPropertyFromECG(ApplicationConstants.ParameterType parameterType, INFCTag nfcTag);
    #endregion
  }
}
