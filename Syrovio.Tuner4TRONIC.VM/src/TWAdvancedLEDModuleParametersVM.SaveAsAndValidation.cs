/*
 * Closes the save-as dialog and validates a customized tunable-white LED module for this partial
 * view model. The OK and cancel handlers close the dialog presenter if it is open; the OK handler
 * also applies a new name and ID when save-as was chosen, then raises the save event. The
 * validation method builds a calculation helper from the advanced feature and the module, and
 * reports invalid calculated output parameters through a dump file and a dialog.
 */
using System;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;
using Syrovio.Tools;
using Syrovio.Tools.Logging;
using Syrovio.Tuner4TRONIC.Common.LoginService;
using Syrovio.Tuner4TRONIC.Resources.Res;
using System.Windows;
using Syrovio.Tuner4TRONIC.BL;
using Flexera;
using Syrovio.Tuner4TRONIC.Common.LicenseServices;
using SettingDataModel = Syrovio.Tuner4TRONIC.DataModel.SettingDataModel;
using WindowsForms = System.Windows.Forms;
using Syrovio.Wpf.Controls;
using Syrovio.Wpf.Utilities;
using Syrovio.Tuner4TRONIC.DataModel.Helper;

namespace Syrovio.Tuner4TRONIC.VM
{
    public partial class TWAdvancedLEDModuleParametersVM : BaseVM, IDialogView
    {
        #region private methods

        private void Cancel()
        {
            // Only raises the cancel event; it does not close the save-as dialog presenter itself.
            RaiseCancelClickEvent();
        }

        void TunableWhiteOverwriteSaveAsVM_CancelClicked(object sender, EventArgs e)
        {
            if (saveAsDialogPresenterVM.IsOpen)
            {
                saveAsDialogPresenterVM.IsOpen = false;
            }
        }

        void TunableWhiteOverwriteSaveAsVM_OkClicked(object sender, TWSaveAsDialogEventArgs twSaveAsEventArgs)
        {
            if (saveAsDialogPresenterVM.IsOpen)
            {
                saveAsDialogPresenterVM.IsOpen = false;
            }

            // The name and ID are overwritten only for save-as; otherwise the module keeps its
            // current identity.
            if (twSaveAsEventArgs.IsSaveAsSelected)
            {
                twcustomizedLEDModule.LEDModuleName = twSaveAsEventArgs.LEDModuleName;
                twcustomizedLEDModule.LEDModuleID = twSaveAsEventArgs.LEDModuleID;
            }
            // Raised for both choices, and the flag lets listeners tell save-as apart from
            // overwrite.
            RaiseSaveClickEvent(twcustomizedLEDModule, twSaveAsEventArgs.IsSaveAsSelected);
        }
        #region validation checks
         
        public bool IsLEDModuleValidorInvalid()
        {
            try
            {
                TWAdvancedCalculationHelper twAdvancedCalculationHelper = new TWAdvancedCalculationHelper(featureTunableWhiteAdvanced, twcustomizedLEDModule);
                // A false result from the helper means the calculated output parameters are
                // invalid, so the module cannot be programmed.
                if (twAdvancedCalculationHelper != null && !twAdvancedCalculationHelper.CheckIfCalculatedOutParametersValueIsValid())
                {
                    string outDumpfilepath;
                    // When the dump file is written, its path comes back through the out parameter
                    // and is shown to the user.
                    if (twcustomizedLEDModule != null && TWLEDModuleBL.Instance.CreateLEDModuleDumpFile(twcustomizedLEDModule, out outDumpfilepath))
                    {
                        DialogService.Show("Due to an inconsistency problem with the present LED Module data, the current configuration cannot be programmed. Please contact SYROVIO technical support at T4Tsupport@vendor.example for help. Please attach to your email the file \"" + outDumpfilepath + "\" which was saved on the desktop.", "Create LED Module Dump file", MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK, null);
                    }
                    else
                    {
                        DialogService.Show("Create LED Module Dump file is failed", "Create LED Module Dump file", MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK, null);
                    }
                    // Returns false whether or not the dump file could be created.
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown, so control falls through to the false
                // result below.
                LogBook.Add(LogCategory.MethodEntry, LogType.ErrorLog, ex.Message);
            }

            return false;
        }
        #endregion
        #endregion
    }
}
