namespace Syrovio.Tuner4TRONICConsole
{
  using System;
  using System.Diagnostics;
  using System.Globalization;
  using System.Linq;  
  using System.Reflection;
  using System.Threading;
  using System.Threading.Tasks;

  using Syrovio.Tuner4TRONIC.Common;   
  using ProgrammingAPI;
  using ProgrammingAPI = global::ProgrammingAPI;

  class Program
  {
    private static int errorLevel = 0;

    /// <summary>
    /// Verbose
    /// </summary>
    private static bool verboseOn = false;        

    #region Constures  
    public class Commands
    {            
      public const string StartProgramming = "T4T";      
      public const string Version = "-VERSION";
      public const string VerboseFullTag = "-VERBOSE";
      public const string VerboseShortTag = "-V";     
      public const string Stop = "STOP";
      public const string ReadData = "READ";
      public const string StartMonitorHWProgrammer = "STARTDALIMONITOR";
      public const string StopMonitorHWProgrammer = "STOPDALIMONITOR";
      public const string StartLogging = "STARTLOGGING";
      public const string StopLogging = "STOPLOGGING";
      public const string ProgrammingInterface = "-PI";
    }
    #endregion Constures

    #region Private Fields

    private const string VersionFormat = "{0} (DLL={1})";
        
    #endregion Private Fields

    #region Public Enums


    /// <summary>
    /// Values are process exit codes read by scripts; changing a number changes what callers see.
    /// </summary>
    public enum CMDErrorCodes
    {
      // Ignore
      Ignore = -1000,

      // Success
      DeviceProgrammedSuccess = 0,

      //General error code in case of Proxy application code
      GeneralApplicationError = -1,

      //Programming failure
      ProgrammingValidationFailed = 4,

      #region db the error codes

      No_Invalid_ParameterPassed = 0x65,

      // Error In case if parameter file not exists or readable
      ParamFileNotExists_Readable = 0xC8,

      // Error In case if parameter file is read only
      ParamFile_IsReadOnly = 104,

      // Error In case if parameter file is invalid
      ParamFileInvalid = 0xC9,

      // Error In case if parameter file is empty
      ParamFileIsEmpty = 0xCA,

      // Error In case if parameter file has duplicate entries
      ParamFile_DuplicateEntries = 0xCB,

      // Error In case if no device connected
      NoDeviceConnected = 0x1F4,

      // Error In case if more than device connected
      TooManyDeviceConnected = 0x1F5,

      // Error In case wrong device connected
      WrongDeviceConnected = 0x1F6,

      // Error In case wrong device version connected
      WrongDeviceVersionConnected = 0x1F7,

      // Error In case if Hw programmer not found or Com interface communication issue
      HWProgrammerNotFound_CommunicationError = 0x2BC,

      //Error In case if Hw programmer firmware version is not supported
      HWProgrammerFWVersionUnsupported = 0x2BD,

      // Error In case if Dali operation takes more time due to Hw programmer overloaded with communication
      DALI_OP_HWProgrammerOverloaded = 0x2BE,        

      //Error when the luminaire(s) are protected against overwriting
      DeviceProtected = 2005,

      // Commissioning batch size reached
      ProgrammingBatchSizeReached = 1008,

      // In case if NFC and ECG power is on
      NFCECGPowerIsON = 314,

      // Number of connected devices exceeds the batch size of ECG.
      ConnectedLuminaireCountExceedsBatchSize = 315,

      // ECG is programmed already.
      ECGIsProgrammedAlready = 316,

      // ECG and NFC is not in sync - ecg firmware is old (Warning)
      ECGNfcNotSynchronized = 317

      #endregion db the error codes
    }
    #endregion //Public Enums

    /// <summary>
    /// Auto-reset, so one Set releases exactly one WaitOne.
    /// </summary>
    private static AutoResetEvent programingCompleteEvent = new AutoResetEvent(false);

    private static string selectedPIType = string.Empty;
    private static string selectedPIID = string.Empty;
    private static string serialNumber = string.Empty;
    
    /// <summary>
    /// Gets CMD line version from CMD LIne assembly resource
    /// </summary>
    private static string CMDLineVersion
    {
      get
      {
        return FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;
      }
    }

    /// <summary>
    /// Entry point; evaluates the arguments and returns the error level
    /// </summary>
    private static int Main(string[] args)
    {
      try
      {
        // A fixed en-US culture keeps ToUpper comparisons and printed numbers the same on every
        // machine the line runs on.
        Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US", false);
        if (args.Length != 0)
        {
          string arg = args[0];

          #region Clearing PI type and ID
          selectedPIType = string.Empty;
          selectedPIID = string.Empty;
          #endregion Clearing PI type and ID

          // Set verbose
          if (args != null)
          {
            if (args.Where(x => x.StartsWith("-")).Count() > 0)
            {
              // Only the first dash argument is checked, so in "T4T -PI X:1 f -v" verbose stays
              // off because "-PI" comes first.
              string argument = args.Where(x => x.StartsWith("-")).ToArray()[0];
              if (argument.ToUpper() == Commands.VerboseFullTag || argument.ToUpper() == Commands.VerboseShortTag)
              {
                verboseOn = true;
              }
            }
          }          
          
          // specified programming
          if (arg.ToUpper() == Commands.StartProgramming)
          {
            string filename = string.Empty; 
            if (args.Any(x => x.ToUpperInvariant() == Commands.ProgrammingInterface))
            {
              // With -PI present, the PI value is taken positionally as the second-to-last
              // argument and the file name as the last, wherever -PI itself appears; a value
              // without ':' yields GeneralApplicationError.
              string piValue = args[args.Length - 2];
              if (piValue.Contains(":"))
              {
                string[] piValues = piValue.Split(':');
                selectedPIType = piValues[0];
                // Split on every ':', so only the first two parts are used; "TYPE:ID:x" keeps
                // "TYPE" and "ID" and drops the rest.
                selectedPIID = piValues[1];
                filename = args[args.Length - 1];
                WriteToDevice(filename, selectedPIType, selectedPIID);
              }
              else
              {
                Console.Out.WriteLine(CMDErrorCodes.GeneralApplicationError);
                errorLevel = (int)CMDErrorCodes.GeneralApplicationError;
              }
            }
            else
            {
              // filename 
              if (args.Where(x => !x.StartsWith("-")).Count() > 1)
              {
                // Index 1 skips the command word itself, so "T4T file.txt -v" gives "file.txt";
                // any extra non-dash arguments after it are ignored.
                filename = args.Where(x => !x.StartsWith("-")).ToArray()[1];
              }

              if (string.IsNullOrEmpty(filename))
              {
                Console.Out.WriteLine(CMDErrorCodes.No_Invalid_ParameterPassed);
                errorLevel = (int)CMDErrorCodes.No_Invalid_ParameterPassed;
              }
              else
              {                
                WriteToDevice(filename, selectedPIType, selectedPIID);
              }
            }            
          }            
          else if (arg.ToUpper() == Commands.Version)
          {
            PrintVersionInfo();
          }
          else
          {
            Console.Out.WriteLine(CMDErrorCodes.GeneralApplicationError);
            errorLevel = (int)CMDErrorCodes.GeneralApplicationError;
          }
        }
        else
        {
          // Proper application argument not passed
          Console.Out.WriteLine(CMDErrorCodes.GeneralApplicationError);
          errorLevel = (int)CMDErrorCodes.GeneralApplicationError;
        }
      }
      catch
      {
        // Any exception, including a parse or I/O failure, ends with exit code -1 after printing
        // the code name.
        Console.Out.WriteLine(CMDErrorCodes.GeneralApplicationError);
        errorLevel = (int)CMDErrorCodes.GeneralApplicationError;
      }

      return errorLevel;
    }

    /// <summary>
    /// Maps library return codes to exit codes; several library codes share one exit code, and any
    /// code not listed ends up as GeneralApplicationError (-1).
    /// </summary>
    private static CMDErrorCodes GetCMDCode(ApplicationConstants.ReturnCode errorCode)
    {
      switch (errorCode)
      {
          #region db error codes
        case ApplicationConstants.ReturnCode.DeviceProgrammedSuccess:
          return CMDErrorCodes.DeviceProgrammedSuccess;

        case ApplicationConstants.ReturnCode.GeneralApplicationError:
        case ApplicationConstants.ReturnCode.CommunicationError:          
        case ApplicationConstants.ReturnCode.ProgrammerCommunicationLost:
        case ApplicationConstants.ReturnCode.DeviceProgrammingFailure:
          return CMDErrorCodes.GeneralApplicationError;


        case ApplicationConstants.ReturnCode.ParamFileNotExists_Readable:
        case ApplicationConstants.ReturnCode.ProductionFileDoesnotExist:
          return CMDErrorCodes.ParamFileNotExists_Readable;

        case ApplicationConstants.ReturnCode.ParamFileInvalid:
        case ApplicationConstants.ReturnCode.InValidProductionFile:
        // Empty and duplicate-entry files both report ParamFileInvalid, so ParamFileIsEmpty and
        // ParamFile_DuplicateEntries are never returned.
        case ApplicationConstants.ReturnCode.ParamFileIsEmpty:
        case ApplicationConstants.ReturnCode.ParamFile_DuplicateEntries:
          return CMDErrorCodes.ParamFileInvalid;

        case ApplicationConstants.ReturnCode.ParamFile_IsReadOnly:
        case ApplicationConstants.ReturnCode.ProductionFileIsreadOnly:
          return CMDErrorCodes.ParamFile_IsReadOnly;
        
        case ApplicationConstants.ReturnCode.HWProgrammerNotFound:
        // the programming API's codes for no (compatible) programming interface
        case ApplicationConstants.ReturnCode.PIDriverException:
        case ApplicationConstants.ReturnCode.DeviceNotFound:
        case ApplicationConstants.ReturnCode.SelectedLuminaireNotCompatibleWithPI:
        case ApplicationConstants.ReturnCode.CommunicationError_Write_Read:
        case ApplicationConstants.ReturnCode.Failed_to_Write_toPort:
        case ApplicationConstants.ReturnCode.Com_InitializationFailed:
          return CMDErrorCodes.HWProgrammerNotFound_CommunicationError;

        case ApplicationConstants.ReturnCode.HWProgrammerFWVersionUnsupported:
        case ApplicationConstants.ReturnCode.FirmwareDownloadRequired:
          return CMDErrorCodes.HWProgrammerFWVersionUnsupported;

        case ApplicationConstants.ReturnCode.HWProgrammerOverloaded_Monitoring:
          return CMDErrorCodes.DALI_OP_HWProgrammerOverloaded;

        case ApplicationConstants.ReturnCode.NoDeviceConnected:
          return CMDErrorCodes.NoDeviceConnected;

        case ApplicationConstants.ReturnCode.TooManyDeviceConnected:
          return CMDErrorCodes.TooManyDeviceConnected;
       
        case ApplicationConstants.ReturnCode.WrongDeviceConnected:
        // A wrong device version reports WrongDeviceConnected, so WrongDeviceVersionConnected is
        // never returned.
        case ApplicationConstants.ReturnCode.WrongDeviceVersionConnected:
          return CMDErrorCodes.WrongDeviceConnected;

        case ApplicationConstants.ReturnCode.NoDeviceProtection:
        case ApplicationConstants.ReturnCode.DeviceHWLockFailed:
        case ApplicationConstants.ReturnCode.DeviceHWLockInvalid:
        case ApplicationConstants.ReturnCode.DeviceProtectionCheckFailed:
          return CMDErrorCodes.DeviceProtected;  

        case ApplicationConstants.ReturnCode.HWProgrammerOverloaded_Programming:
        case ApplicationConstants.ReturnCode.HWProgrammerOverloaded:
          return CMDErrorCodes.DALI_OP_HWProgrammerOverloaded;

        case ApplicationConstants.ReturnCode.ProgrammingValidationFailed:          
          return CMDErrorCodes.ProgrammingValidationFailed;

        case ApplicationConstants.ReturnCode.ProgrammingBatchSizeReached:          
        case ApplicationConstants.ReturnCode.ProgramLimitReached:
          return CMDErrorCodes.ProgrammingBatchSizeReached;

        case ApplicationConstants.ReturnCode.NFCECGPowerIsON:          
          return CMDErrorCodes.NFCECGPowerIsON;

        case ApplicationConstants.ReturnCode.ECGIsProgrammedAlready:          
          return CMDErrorCodes.ECGIsProgrammedAlready;

        case ApplicationConstants.ReturnCode.ECGNfcNotSynchronized:          
          return CMDErrorCodes.ECGNfcNotSynchronized;

        case ApplicationConstants.ReturnCode.ConnectedLuminaireCountExceedsBatchSize:
          return CMDErrorCodes.ConnectedLuminaireCountExceedsBatchSize;

        default:
          return CMDErrorCodes.GeneralApplicationError;

          #endregion db error codes
      }
    }

    /// <summary>
    /// Prints the Command Line Version along with ProgramingAPI Version
    /// </summary>
    private static void PrintVersionInfo()
    {      
      Console.Out.WriteLine(string.Format(VersionFormat, CMDLineVersion, ProgrammingAPI.ProgrammingAPI.Version));
      // Printing the version counts as success and returns 0.
      errorLevel = 0;
    }

    /// <summary>
    /// Write to the device
    /// </summary>
    /// <param name="filename">Filename to write</param>
    /// <param name="selectedPIType">PI type to filter</param>
    /// <param name="selectedPI_ID">PI ID to filter</param>
    private static void WriteToDevice(string filename, string selectedPIType, string selectedPI_ID)
    {
      ApplicationConstants.ReturnCode initializeStatus = ApplicationConstants.ReturnCode.GeneralApplicationError;

      // load production file  
      if (selectedPIType == string.Empty && selectedPI_ID == string.Empty)
      {
        initializeStatus = ProgrammingAPI.ProgrammingAPI.LoadProductionFile(filename);
      }
      else
      {
        // Convert PI type input to interface type
        ProgrammingAPI.Helper.InterfaceType interfaceType = GetSelectedInterfaceType(selectedPIType.ToUpperInvariant());
        initializeStatus = ProgrammingAPI.ProgrammingAPI.LoadProductionFile(filename, interfaceType, selectedPI_ID);
      }      

      if (initializeStatus == ApplicationConstants.ReturnCode.DeviceProgrammedSuccess)
      {
        // Programing delay
        Thread.Sleep(100);
        // Removing before adding keeps exactly one subscription per handler, so status and
        // progress lines are not printed twice if this runs again.
        ProgrammingAPI.ProgrammingAPI.ProgrammingStatusChanged -= ProgrammingManagerProgrammingStatusChanged;
        ProgrammingAPI.ProgrammingAPI.ProgrammingStatusChanged += ProgrammingManagerProgrammingStatusChanged;  
        ProgrammingAPI.ProgrammingAPI.ProgressChanged -= ProgrammingManagerProgressChanged;
        ProgrammingAPI.ProgrammingAPI.ProgressChanged += ProgrammingManagerProgressChanged;
        // Starting Programming
        Task.Factory.StartNew(() =>
        {
          try
          {
            ProgrammingAPI.ProgrammingAPI.Program(WriteCompleted);
          }
          catch
          {
            WriteCompleted(ApplicationConstants.ReturnCode.GeneralApplicationError);
          }
        });
        
        // WaitOne without a timeout returns only after Set, so this branch is never taken and the
        // process waits until WriteCompleted runs from the programming callback.
        if(!programingCompleteEvent.WaitOne())
        {
          // time out condition.
          WriteCompleted(ApplicationConstants.ReturnCode.ProgrammingTimedOut);
        }       
      }
      else
      {
        WriteCompleted(initializeStatus);
      }
    }        

    /// <summary>
    /// To get Interface Type
    /// </summary>
    /// <param name="interfaceName">Interface Name</param>
    /// <returns></returns>
    private static ProgrammingAPI.Helper.InterfaceType GetSelectedInterfaceType(string interfaceName)
    {
      ProgrammingAPI.Helper.InterfaceType selectedInterfaceType;
      // When the name does not parse, TryParse leaves the default enum value, which is then passed
      // on as the interface type.
      ProgrammingAPI.Helper.InterfaceType.TryParse(interfaceName, out selectedInterfaceType);
      return selectedInterfaceType;
    }

    /// <summary>
    /// Stores the error level for the programming result, prints it and signals completion
    /// </summary>
    /// <param name="programmingStatus">status of the programming</param>
    private  static void WriteCompleted(ApplicationConstants.ReturnCode programmingStatus)
    {
      // An Ignore result leaves errorLevel unchanged, prints nothing and does not signal
      // completion, so a waiting caller keeps waiting for a later status.
      if (GetCMDCode(programmingStatus) == CMDErrorCodes.Ignore)
      {
        return;
      }
      
      // The numeric enum value becomes the process exit code, while the enum name is what gets
      // printed, e.g. NoDeviceConnected returns 500 and prints "NoDeviceConnected".
      errorLevel = (int)GetCMDCode(programmingStatus);
      Console.Out.WriteLine(GetCMDCode(programmingStatus).ToString());
      programingCompleteEvent.Set();
    }


    #region device event handlers
    /// <summary>
    /// Progress change for device programming
    /// </summary>
    /// <param name="sender">Sender</param>
    /// <param name="e">Reference to percentage</param>
    private static void ProgrammingManagerProgressChanged(object sender, ValueEventArgs e)
    {
      if (verboseOn)
      {
        Console.Out.WriteLine("Progress: " + e.Value);
      }      
    }

    /// <summary>
    /// Event Handler for Programming Status changed
    /// </summary>
    /// <param name="sender">Event Sender</param>
    /// <param name="e">Programming status arguments reference.</param>
    private static void ProgrammingManagerProgrammingStatusChanged(object sender, ProgrammingStatusEventArgs e)
    {
      if (verboseOn)
      {
        Console.Out.WriteLine("Programming Status: " + e.ReturnCode);
      }      
    }
    #endregion device event handlers
   

  }
}
