using System;
using Syrovio.Tools.Mvvm;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.VM
{
    /// <summary>
    /// Edits the programming settings (<see cref="ApplicationVariables.ProgramSettings"/>) used by
    /// the next programming: new or re-programming, verification, single ECG programming and the
    /// lock settings. The values are written back when the user confirms.
    /// </summary>
    public class ProgrammingSettingsVM : DialogViewVM
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProgrammingSettingsVM"/> class.
        /// </summary>
        /// <param name="applicationMode">mode of the application</param>
        /// <param name="isLockable">whether the ECGs of the luminaire can be locked</param>
        /// <param name="luminaire">the luminaire to be programmed</param>
        /// <param name="action">what the settings are asked for</param>
        public ProgrammingSettingsVM(ApplicationConstants.AppModes applicationMode, bool isLockable, ILuminaire luminaire, ApplicationConstants.ReadingOrProgrammingLuminaireAction action = ApplicationConstants.ReadingOrProgrammingLuminaireAction.Programming)
        {
            this.ApplicationMode = applicationMode;
            this.IsLockable = isLockable;
            this.Luminaire = luminaire;
            this.Action = action;
            this.Title = Resources.Properties.Resources.IDS_ProgrammingSettings;
            this.FirstProgrammingSelected = ApplicationVariables.ProgramSettings.FirstProgrammingSelected;
            this.IsVerifyParameters = ApplicationVariables.ProgramSettings.IsVerifyParameters;
            this.EnableSingleProgramming = ApplicationVariables.ProgramSettings.EnableSingleProgramming;
            this.LockSettings = ApplicationVariables.ProgramSettings.LockSettings;
            this.LockStatus = ApplicationVariables.ProgramSettings.LockStatus;
            this.UnlockCode = ApplicationVariables.ProgramSettings.UnlockCode;
        }

        /// <summary>
        /// Raised when the user confirmed the settings.
        /// </summary>
        public event EventHandler OkClicked;

        /// <summary>
        /// Raised, before <see cref="OkClicked"/>, when a confirmed setting differs from before.
        /// </summary>
        public event EventHandler SettingsChanged;

        /// <summary>Gets the mode of the application.</summary>
        public ApplicationConstants.AppModes ApplicationMode { get; private set; }

        /// <summary>Gets a value indicating whether the ECGs of the luminaire can be locked.</summary>
        public bool IsLockable { get; private set; }

        /// <summary>Gets the luminaire to be programmed.</summary>
        public ILuminaire Luminaire { get; private set; }

        /// <summary>Gets what the settings are asked for.</summary>
        public ApplicationConstants.ReadingOrProgrammingLuminaireAction Action { get; private set; }

        /// <summary>Gets or sets a value indicating whether the ECGs are programmed for the first time.</summary>
        public bool FirstProgrammingSelected { get; set; }

        /// <summary>Gets or sets a value indicating whether the parameters are verified after programming.</summary>
        public bool IsVerifyParameters { get; set; }

        /// <summary>Gets or sets a value indicating whether only one ECG is programmed at a time.</summary>
        public bool EnableSingleProgramming { get; set; }

        /// <summary>Gets or sets a value indicating whether the lock settings are programmed.</summary>
        public bool LockSettings { get; set; }

        /// <summary>Gets or sets a value indicating whether the ECGs are locked.</summary>
        public bool LockStatus { get; set; }

        /// <summary>Gets or sets the code unlocking locked ECGs.</summary>
        public string UnlockCode { get; set; }

        /// <summary>
        /// Gets the command confirming the settings.
        /// </summary>
        public RelayCommand OkCommand
        {
            get { return new RelayCommand(p => this.Ok()); }
        }

        private void Ok()
        {
            bool changed = ApplicationVariables.ProgramSettings.FirstProgrammingSelected != this.FirstProgrammingSelected
                || ApplicationVariables.ProgramSettings.IsVerifyParameters != this.IsVerifyParameters
                || ApplicationVariables.ProgramSettings.EnableSingleProgramming != this.EnableSingleProgramming
                || ApplicationVariables.ProgramSettings.LockSettings != this.LockSettings
                || ApplicationVariables.ProgramSettings.LockStatus != this.LockStatus
                || ApplicationVariables.ProgramSettings.UnlockCode != this.UnlockCode;
            ApplicationVariables.ProgramSettings.FirstProgrammingSelected = this.FirstProgrammingSelected;
            ApplicationVariables.ProgramSettings.IsVerifyParameters = this.IsVerifyParameters;
            ApplicationVariables.ProgramSettings.EnableSingleProgramming = this.EnableSingleProgramming;
            ApplicationVariables.ProgramSettings.LockSettings = this.IsLockable && this.LockSettings;
            ApplicationVariables.ProgramSettings.LockStatus = this.IsLockable && this.LockStatus;
            ApplicationVariables.ProgramSettings.UnlockCode = this.UnlockCode;
            if (changed)
            {
                this.SettingsChanged?.Invoke(this, EventArgs.Empty);
            }

            this.OkClicked?.Invoke(this, EventArgs.Empty);
        }
    }
}
