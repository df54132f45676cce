namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// Indicates the status of the LED module while doing auto-import.
    /// </summary>
    public enum TWLEDModuleAutoImportStatus
    {
        /// <summary>
        /// Default value, where auto import not accepted.
        /// </summary>
        Undefined         = 0,

        /// <summary>
        /// LED module is not exist in the configuration.
        /// </summary>
        NewLEDModule      = 1,

        /// <summary>
        /// Existing LED module exist in the configuration.
        /// Parent operation should create a new LED module by adding 1.
        /// </summary>
        ExistingLEDModule = 2,

        /// <summary>
        /// LED module with similar name exists in the configuration.
        /// </summary>
        NewLEDModuleName  = 3,

        /// <summary>
        /// LED module with similar ID exists in the configuration.
        /// </summary>
        NewLEDModuleID = 4,

        /// <summary>
        /// LED module exists with the same id and name, but the values are not same.
        /// Parent operation should either update or create a new LED module.
        /// </summary>
        LEDModuleExistsWithDifferentParameterValues=5,

        /// <summary>
        /// The LED module list could not be checked.
        /// </summary>
        AutoImport_Failed = 6,

        /// <summary>
        /// Neither the ID nor the type of the module matches.
        /// </summary>
        IDNotExistAndTypeMissmatch = 7,

        // Other names of the states above.
        None = Undefined,
        TWLEDModuleNotFound = Undefined,
        ModuleNotFoundInLEDModuleFolder = NewLEDModule,
        IsNewType = NewLEDModule,
        ModuleVerified_Success = ExistingLEDModule,
        TWLEDModuleNameFoundInLEDModuleFolder_ResetName = NewLEDModuleName,
        IDNotExistButTypeMatch = NewLEDModuleName,
        DifferentLEDModuleInLEDModuleFolder_OverwriteTWLEDModule = NewLEDModuleID,
        ModuleInLEDModuleFolder_ModifiedParameters = LEDModuleExistsWithDifferentParameterValues,
        IDExistsButTypeMissmatch = LEDModuleExistsWithDifferentParameterValues
    }
}
