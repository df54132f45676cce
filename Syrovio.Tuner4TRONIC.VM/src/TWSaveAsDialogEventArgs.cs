namespace Syrovio.Tuner4TRONIC.VM
{
    using System;

    /// <summary>
    /// Name and ID chosen for an LED module that is saved, and whether it is saved as a new
    /// module.
    /// </summary>
    public class TWSaveAsDialogEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TWSaveAsDialogEventArgs"/> class.
        /// </summary>
        /// <param name="ledModuleName">name of the module</param>
        /// <param name="ledModuleID">ID of the module</param>
        /// <param name="isSaveAsSelected">true when saved as a new module</param>
        public TWSaveAsDialogEventArgs(string ledModuleName, int ledModuleID, bool isSaveAsSelected)
        {
            this.LEDModuleName = ledModuleName;
            this.LEDModuleID = ledModuleID;
            this.IsSaveAsSelected = isSaveAsSelected;
        }

        /// <summary>Gets the name of the module.</summary>
        public string LEDModuleName { get; private set; }

        /// <summary>Gets the ID of the module.</summary>
        public int LEDModuleID { get; private set; }

        /// <summary>Gets a value indicating whether the module is saved as a new module.</summary>
        public bool IsSaveAsSelected { get; private set; }
    }
}
