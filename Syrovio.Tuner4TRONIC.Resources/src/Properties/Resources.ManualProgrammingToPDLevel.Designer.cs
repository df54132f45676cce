namespace Syrovio.Tuner4TRONIC.Resources.Properties
{
    public partial class Resources
    {
        public static string IDS_ManualProgrammingButtonText
        {
            get
            {
                return ResourceManager.GetString("IDS_ManualProgrammingButtonText", resourceCulture);
            }
        }

        public static string IDS_ManualProgrammingStart
        {
            get
            {
                return ResourceManager.GetString("IDS_ManualProgrammingStart", resourceCulture);
            }
        }

        public static string IDS_MapLuminaireConfigurationFailed
        {
            get
            {
                return ResourceManager.GetString("IDS_MapLuminaireConfigurationFailed", resourceCulture);
            }
        }

        public static string IDS_MappingLuminaireConfiguration
        {
            get
            {
                return ResourceManager.GetString("IDS_MappingLuminaireConfiguration", resourceCulture);
            }
        }

        public static string IDS_MasterKey
        {
            get
            {
                return ResourceManager.GetString("IDS_MasterKey", resourceCulture);
            }
        }

        public static string IDS_Maximum
        {
            get
            {
                return ResourceManager.GetString("IDS_Maximum", resourceCulture);
            }
        }

        public static string IDS_MaximumInputACVoltage
        {
            get
            {
                return ResourceManager.GetString("IDS_MaximumInputACVoltage", resourceCulture);
            }
        }

        public static string IDS_MaximumInputACVoltage_Active
        {
            get
            {
                return ResourceManager.GetString("IDS_MaximumInputACVoltage_Active", resourceCulture);
            }
        }

        public static string IDS_MaximumLampSwitching
        {
            get
            {
                return ResourceManager.GetString("IDS_MaximumLampSwitching", resourceCulture);
            }
        }

        public static string IDS_MaximumLampSwitching_Active
        {
            get
            {
                return ResourceManager.GetString("IDS_MaximumLampSwitching_Active", resourceCulture);
            }
        }

        public static string IDS_MaximumLengthAllowed
        {
            get
            {
                return ResourceManager.GetString("IDS_MaximumLengthAllowed", resourceCulture);
            }
        }

        public static string IDS_MaximumLengthForType0AdditionalInfo
        {
            get
            {
                return ResourceManager.GetString("IDS_MaximumLengthForType0AdditionalInfo", resourceCulture);
            }
        }

        public static string IDS_MaximumLengthForType3
        {
            get
            {
                return ResourceManager.GetString("IDS_MaximumLengthForType3", resourceCulture);
            }
        }

        public static string IDS_MaximumNominalInoutPower_Active
        {
            get
            {
                return ResourceManager.GetString("IDS_MaximumNominalInoutPower_Active", resourceCulture);
            }
        }

        public static string IDS_MaximumNominalInputPower
        {
            get
            {
                return ResourceManager.GetString("IDS_MaximumNominalInputPower", resourceCulture);
            }
        }

        public static string IDS_MaximumNominalInputPower_Active
        {
            get
            {
                return ResourceManager.GetString("IDS_MaximumNominalInputPower_Active", resourceCulture);
            }
        }

        public static string IDS_MaximumRated
        {
            get
            {
                return ResourceManager.GetString("IDS_MaximumRated", resourceCulture);
            }
        }

        public static string IDS_MaximumRatedCurrent
        {
            get
            {
                return ResourceManager.GetString("IDS_MaximumRatedCurrent", resourceCulture);
            }
        }

        public static string IDS_MaxInputAcVoltage_Active
        {
            get
            {
                return ResourceManager.GetString("IDS_MaxInputAcVoltage_Active", resourceCulture);
            }
        }

        public static string IDS_MaxLengthAllowedForType1LuminaireInfo
        {
            get
            {
                return ResourceManager.GetString("IDS_MaxLengthAllowedForType1LuminaireInfo", resourceCulture);
            }
        }

        public static string IDS_MaxLengthForLuminaireColor
        {
            get
            {
                return ResourceManager.GetString("IDS_MaxLengthForLuminaireColor", resourceCulture);
            }
        }

        public static string IDS_MaxLevel
        {
            get
            {
                return ResourceManager.GetString("IDS_MaxLevel", resourceCulture);
            }
        }

        public static string IDS_MaxOperatingCurrent
        {
            get
            {
                return ResourceManager.GetString("IDS_MaxOperatingCurrent", resourceCulture);
            }
        }

        public static string IDS_MaxPower
        {
            get
            {
                return ResourceManager.GetString("IDS_MaxPower", resourceCulture);
            }
        }

        public static string IDS_Medium
        {
            get
            {
                return ResourceManager.GetString("IDS_Medium", resourceCulture);
            }
        }

        public static string IDS_MidnightShift
        {
            get
            {
                return ResourceManager.GetString("IDS_MidnightShift", resourceCulture);
            }
        }

        public static string IDS_MinDIMLevel
        {
            get
            {
                return ResourceManager.GetString("IDS_MinDIMLevel", resourceCulture);
            }
        }

        public static string IDS_Minimum
        {
            get
            {
                return ResourceManager.GetString("IDS_Minimum", resourceCulture);
            }
        }

        public static string IDS_MinimumInputACVoltage
        {
            get
            {
                return ResourceManager.GetString("IDS_MinimumInputACVoltage", resourceCulture);
            }
        }

        public static string IDS_MinimumInputACVoltage_Active
        {
            get
            {
                return ResourceManager.GetString("IDS_MinimumInputACVoltage_Active", resourceCulture);
            }
        }

        public static string IDS_MinimumRated
        {
            get
            {
                return ResourceManager.GetString("IDS_MinimumRated", resourceCulture);
            }
        }

        public static string IDS_MinimumRatedCurrent
        {
            get
            {
                return ResourceManager.GetString("IDS_MinimumRatedCurrent", resourceCulture);
            }
        }

        public static string IDS_MinInputAcVoltage_Active
        {
            get
            {
                return ResourceManager.GetString("IDS_MinInputAcVoltage_Active", resourceCulture);
            }
        }

        public static string IDS_MinLevel
        {
            get
            {
                return ResourceManager.GetString("IDS_MinLevel", resourceCulture);
            }
        }

        public static string IDS_Mode
        {
            get
            {
                return ResourceManager.GetString("IDS_Mode", resourceCulture);
            }
        }

        public static string IDS_ModelNotMatching
        {
            get
            {
                return ResourceManager.GetString("IDS_ModelNotMatching", resourceCulture);
            }
        }

        public static string IDS_ModeSettingStarted
        {
            get
            {
                return ResourceManager.GetString("IDS_ModeSettingStarted", resourceCulture);
            }
        }

        public static string IDS_ModuleConstructionParameters
        {
            get
            {
                return ResourceManager.GetString("IDS_ModuleConstructionParameters", resourceCulture);
            }
        }

        public static string IDS_ModuleOperatingParameters
        {
            get
            {
                return ResourceManager.GetString("IDS_ModuleOperatingParameters", resourceCulture);
            }
        }

        public static string IDS_MonitoringData
        {
            get
            {
                return ResourceManager.GetString("IDS_MonitoringData", resourceCulture);
            }
        }

        public static string IDS_MonitoringDataMissingPermission
        {
            get
            {
                return ResourceManager.GetString("IDS_MonitoringDataMissingPermission", resourceCulture);
            }
        }

        public static string IDS_MonitoringDataPremiumLicense
        {
            get
            {
                return ResourceManager.GetString("IDS_MonitoringDataPremiumLicense", resourceCulture);
            }
        }

        public static string IDS_MonitoringDataProgammed
        {
            get
            {
                return ResourceManager.GetString("IDS_MonitoringDataProgammed", resourceCulture);
            }
        }

        public static string IDS_MonitoringDataSavedSuccessfully
        {
            get
            {
                return ResourceManager.GetString("IDS_MonitoringDataSavedSuccessfully", resourceCulture);
            }
        }

        public static string IDS_MonitoringDataServiceLicense
        {
            get
            {
                return ResourceManager.GetString("IDS_MonitoringDataServiceLicense", resourceCulture);
            }
        }

        public static string IDS_MonitoringDataWarning
        {
            get
            {
                return ResourceManager.GetString("IDS_MonitoringDataWarning", resourceCulture);
            }
        }

        public static string IDS_MonitoringDataXMLMissingMessage
        {
            get
            {
                return ResourceManager.GetString("IDS_MonitoringDataXMLMissingMessage", resourceCulture);
            }
        }

        public static string IDS_MoreThanOnePIFound
        {
            get
            {
                return ResourceManager.GetString("IDS_MoreThanOnePIFound", resourceCulture);
            }
        }

        public static string IDS_MultipleDALI
        {
            get
            {
                return ResourceManager.GetString("IDS_MultipleDALI", resourceCulture);
            }
        }

        public static string IDS_MultipleDaliMagic
        {
            get
            {
                return ResourceManager.GetString("IDS_MultipleDaliMagic", resourceCulture);
            }
        }

        public static string IDS_MultipleECGCompareError
        {
            get
            {
                return ResourceManager.GetString("IDS_MultipleECGCompareError", resourceCulture);
            }
        }

        public static string IDS_MultipleECGDetected
        {
            get
            {
                return ResourceManager.GetString("IDS_MultipleECGDetected", resourceCulture);
            }
        }

        public static string IDS_MultipleLuminaires
        {
            get
            {
                return ResourceManager.GetString("IDS_MultipleLuminaires", resourceCulture);
            }
        }

        public static string IDS_MultipleNotFound
        {
            get
            {
                return ResourceManager.GetString("IDS_MultipleNotFound", resourceCulture);
            }
        }

        public static string IDS_Multiplicity
        {
            get
            {
                return ResourceManager.GetString("IDS_Multiplicity", resourceCulture);
            }
        }

        public static string IDS_Multiplier_100ms
        {
            get
            {
                return ResourceManager.GetString("IDS_Multiplier_100ms", resourceCulture);
            }
        }

        public static string IDS_Multiplier_10s
        {
            get
            {
                return ResourceManager.GetString("IDS_Multiplier_10s", resourceCulture);
            }
        }

        public static string IDS_Multiplier_1min
        {
            get
            {
                return ResourceManager.GetString("IDS_Multiplier_1min", resourceCulture);
            }
        }

        public static string IDS_Multiplier_1s
        {
            get
            {
                return ResourceManager.GetString("IDS_Multiplier_1s", resourceCulture);
            }
        }

        public static string IDS_Name
        {
            get
            {
                return ResourceManager.GetString("IDS_Name", resourceCulture);
            }
        }

        public static string IDS_New
        {
            get
            {
                return ResourceManager.GetString("IDS_New", resourceCulture);
            }
        }

        public static string IDS_NewFromECGFailed
        {
            get
            {
                return ResourceManager.GetString("IDS_NewFromECGFailed", resourceCulture);
            }
        }

        public static string IDS_NewFromECGFileFailed
        {
            get
            {
                return ResourceManager.GetString("IDS_NewFromECGFileFailed", resourceCulture);
            }
        }

        public static string IDS_NewFromLuminaire
        {
            get
            {
                return ResourceManager.GetString("IDS_NewFromLuminaire", resourceCulture);
            }
        }

        public static string IDS_NewFromLuminaireFailed
        {
            get
            {
                return ResourceManager.GetString("IDS_NewFromLuminaireFailed", resourceCulture);
            }
        }

        public static string IDS_NewFromLuminaireFailedDueToCRCError
        {
            get
            {
                return ResourceManager.GetString("IDS_NewFromLuminaireFailedDueToCRCError", resourceCulture);
            }
        }

        public static string IDS_NewFromLuminaireToolTip
        {
            get
            {
                return ResourceManager.GetString("IDS_NewFromLuminaireToolTip", resourceCulture);
            }
        }

        public static string IDS_NewFromProduction
        {
            get
            {
                return ResourceManager.GetString("IDS_NewFromProduction", resourceCulture);
            }
        }

        public static string IDS_NewFromProductionFailed
        {
            get
            {
                return ResourceManager.GetString("IDS_NewFromProductionFailed", resourceCulture);
            }
        }

        public static string IDS_NewLuminaire
        {
            get
            {
                return ResourceManager.GetString("IDS_NewLuminaire", resourceCulture);
            }
        }

        public static string IDS_NewPin
        {
            get
            {
                return ResourceManager.GetString("IDS_NewPin", resourceCulture);
            }
        }

        public static string IDS_NewToolTip
        {
            get
            {
                return ResourceManager.GetString("IDS_NewToolTip", resourceCulture);
            }
        }

        public static string IDS_Next
        {
            get
            {
                return ResourceManager.GetString("IDS_Next", resourceCulture);
            }
        }

        public static string IDS_NFC
        {
            get
            {
                return ResourceManager.GetString("IDS_NFC", resourceCulture);
            }
        }

        public static string IDS_NFCECGs
        {
            get
            {
                return ResourceManager.GetString("IDS_NFCECGs", resourceCulture);
            }
        }

        public static string IDS_NiceLabel
        {
            get
            {
                return ResourceManager.GetString("IDS_NiceLabel", resourceCulture);
            }
        }

        public static string IDS_NiceLabelJobFile
        {
            get
            {
                return ResourceManager.GetString("IDS_NiceLabelJobFile", resourceCulture);
            }
        }

        public static string IDS_NiceLabelPrintFile
        {
            get
            {
                return ResourceManager.GetString("IDS_NiceLabelPrintFile", resourceCulture);
            }
        }

        public static string IDS_NiceLabelPrintingApplication
        {
            get
            {
                return ResourceManager.GetString("IDS_NiceLabelPrintingApplication", resourceCulture);
            }
        }

        public static string IDS_No
        {
            get
            {
                return ResourceManager.GetString("IDS_No", resourceCulture);
            }
        }

        public static string IDS_NoAccessToFolder
        {
            get
            {
                return ResourceManager.GetString("IDS_NoAccessToFolder", resourceCulture);
            }
        }

        public static string IDS_NoCompatibleECGs
        {
            get
            {
                return ResourceManager.GetString("IDS_NoCompatibleECGs", resourceCulture);
            }
        }

        public static string IDS_NoConfigID
        {
            get
            {
                return ResourceManager.GetString("IDS_NoConfigID", resourceCulture);
            }
        }

        public static string IDS_NoDifferences
        {
            get
            {
                return ResourceManager.GetString("IDS_NoDifferences", resourceCulture);
            }
        }

        public static string IDS_NoECGFound
        {
            get
            {
                return ResourceManager.GetString("IDS_NoECGFound", resourceCulture);
            }
        }

        public static string IDS_NoInterfaceConnected
        {
            get
            {
                return ResourceManager.GetString("IDS_NoInterfaceConnected", resourceCulture);
            }
        }

        public static string IDS_NoInterfaceFound
        {
            get
            {
                return ResourceManager.GetString("IDS_NoInterfaceFound", resourceCulture);
            }
        }

        public static string IDS_NoManual
        {
            get
            {
                return ResourceManager.GetString("IDS_NoManual", resourceCulture);
            }
        }

        public static string IDS_NominalInputPower
        {
            get
            {
                return ResourceManager.GetString("IDS_NominalInputPower", resourceCulture);
            }
        }

        public static string IDS_NominalInputPower_Active
        {
            get
            {
                return ResourceManager.GetString("IDS_NominalInputPower_Active", resourceCulture);
            }
        }

        public static string IDS_NominalLevel
        {
            get
            {
                return ResourceManager.GetString("IDS_NominalLevel", resourceCulture);
            }
        }

        public static string IDS_NominalLightOutput
        {
            get
            {
                return ResourceManager.GetString("IDS_NominalLightOutput", resourceCulture);
            }
        }

        public static string IDS_NominalLightOutput_Active
        {
            get
            {
                return ResourceManager.GetString("IDS_NominalLightOutput_Active", resourceCulture);
            }
        }

        public static string IDS_NominalMaximumACMainsVoltage
        {
            get
            {
                return ResourceManager.GetString("IDS_NominalMaximumACMainsVoltage", resourceCulture);
            }
        }

        public static string IDS_NominalMaximumACMainsVoltage_Active
        {
            get
            {
                return ResourceManager.GetString("IDS_NominalMaximumACMainsVoltage_Active", resourceCulture);
            }
        }

        public static string IDS_NominalMinimumACMainsVoltage
        {
            get
            {
                return ResourceManager.GetString("IDS_NominalMinimumACMainsVoltage", resourceCulture);
            }
        }

        public static string IDS_NominalMinimumACMainsVoltage_Active
        {
            get
            {
                return ResourceManager.GetString("IDS_NominalMinimumACMainsVoltage_Active", resourceCulture);
            }
        }

        public static string IDS_NonrecoverableError
        {
            get
            {
                return ResourceManager.GetString("IDS_NonrecoverableError", resourceCulture);
            }
        }

        public static string IDS_NoProductionFilesFound
        {
            get
            {
                return ResourceManager.GetString("IDS_NoProductionFilesFound", resourceCulture);
            }
        }

        public static string IDS_NoProgrammerFound
        {
            get
            {
                return ResourceManager.GetString("IDS_NoProgrammerFound", resourceCulture);
            }
        }

        public static string IDS_NoProgrammingInterface
        {
            get
            {
                return ResourceManager.GetString("IDS_NoProgrammingInterface", resourceCulture);
            }
        }

        public static string IDS_Not_Active
        {
            get
            {
                return ResourceManager.GetString("IDS_Not_Active", resourceCulture);
            }
        }

        public static string IDS_NotAllowed
        {
            get
            {
                return ResourceManager.GetString("IDS_NotAllowed", resourceCulture);
            }
        }

        public static string IDS_NoteLedSetDisabled
        {
            get
            {
                return ResourceManager.GetString("IDS_NoteLedSetDisabled", resourceCulture);
            }
        }

        public static string IDS_NoteTouchDIM
        {
            get
            {
                return ResourceManager.GetString("IDS_NoteTouchDIM", resourceCulture);
            }
        }

        public static string IDS_NotFound
        {
            get
            {
                return ResourceManager.GetString("IDS_NotFound", resourceCulture);
            }
        }

        public static string IDS_NotProgrammed
        {
            get
            {
                return ResourceManager.GetString("IDS_NotProgrammed", resourceCulture);
            }
        }

        public static string IDS_NotProtected
        {
            get
            {
                return ResourceManager.GetString("IDS_NotProtected", resourceCulture);
            }
        }

        public static string IDS_NotSupported
        {
            get
            {
                return ResourceManager.GetString("IDS_NotSupported", resourceCulture);
            }
        }

        public static string IDS_OEMCode
        {
            get
            {
                return ResourceManager.GetString("IDS_OEMCode", resourceCulture);
            }
        }

        public static string IDS_OEMKeyWillNotBeCopied
        {
            get
            {
                return ResourceManager.GetString("IDS_OEMKeyWillNotBeCopied", resourceCulture);
            }
        }

        public static string IDS_OEMTooltip
        {
            get
            {
                return ResourceManager.GetString("IDS_OEMTooltip", resourceCulture);
            }
        }

        public static string IDS_Of
        {
            get
            {
                return ResourceManager.GetString("IDS_Of", resourceCulture);
            }
        }

        public static string IDS_OFF
        {
            get
            {
                return ResourceManager.GetString("IDS_OFF", resourceCulture);
            }
        }

        public static string IDS_Offline
        {
            get
            {
                return ResourceManager.GetString("IDS_Offline", resourceCulture);
            }
        }

        public static string IDS_OfflineConnectionFailed
        {
            get
            {
                return ResourceManager.GetString("IDS_OfflineConnectionFailed", resourceCulture);
            }
        }

        public static string IDS_Ok
        {
            get
            {
                return ResourceManager.GetString("IDS_Ok", resourceCulture);
            }
        }

        public static string IDS_OldDeviceDescriptorFile
        {
            get
            {
                return ResourceManager.GetString("IDS_OldDeviceDescriptorFile", resourceCulture);
            }
        }

        public static string IDS_OldProductionFile
        {
            get
            {
                return ResourceManager.GetString("IDS_OldProductionFile", resourceCulture);
            }
        }

        public static string IDS_ON
        {
            get
            {
                return ResourceManager.GetString("IDS_ON", resourceCulture);
            }
        }

        public static string IDS_Online
        {
            get
            {
                return ResourceManager.GetString("IDS_Online", resourceCulture);
            }
        }

        public static string IDS_OnlineProgrammingIsNotSupported
        {
            get
            {
                return ResourceManager.GetString("IDS_OnlineProgrammingIsNotSupported", resourceCulture);
            }
        }

        public static string IDS_OnlineServicesSuccessfulUpdateMessage
        {
            get
            {
                return ResourceManager.GetString("IDS_OnlineServicesSuccessfulUpdateMessage", resourceCulture);
            }
        }

        public static string IDS_OnlineServicesUpdateFailedMessage
        {
            get
            {
                return ResourceManager.GetString("IDS_OnlineServicesUpdateFailedMessage", resourceCulture);
            }
        }

        public static string IDS_OnlineSyncDone
        {
            get
            {
                return ResourceManager.GetString("IDS_OnlineSyncDone", resourceCulture);
            }
        }

        public static string IDS_OnlineSyncFailed
        {
            get
            {
                return ResourceManager.GetString("IDS_OnlineSyncFailed", resourceCulture);
            }
        }

        public static string IDS_OnlineSyncingWithStore
        {
            get
            {
                return ResourceManager.GetString("IDS_OnlineSyncingWithStore", resourceCulture);
            }
        }

        public static string IDS_OnlyDaliProgrammingAvailable
        {
            get
            {
                return ResourceManager.GetString("IDS_OnlyDaliProgrammingAvailable", resourceCulture);
            }
        }

        public static string IDS_Open
        {
            get
            {
                return ResourceManager.GetString("IDS_Open", resourceCulture);
            }
        }

        public static string IDS_OpenDaliCommandsFileFailed
        {
            get
            {
                return ResourceManager.GetString("IDS_OpenDaliCommandsFileFailed", resourceCulture);
            }
        }

        public static string IDS_OpenLuminaireConfigurationReadOnly
        {
            get
            {
                return ResourceManager.GetString("IDS_OpenLuminaireConfigurationReadOnly", resourceCulture);
            }
        }

        public static string IDS_OpenLuminaireFailed
        {
            get
            {
                return ResourceManager.GetString("IDS_OpenLuminaireFailed", resourceCulture);
            }
        }

        public static string IDS_OpenLuminaireProductionFail
        {
            get
            {
                return ResourceManager.GetString("IDS_OpenLuminaireProductionFail", resourceCulture);
            }
        }

        public static string IDS_OpenLuminaireUnSupportedFileVersion
        {
            get
            {
                return ResourceManager.GetString("IDS_OpenLuminaireUnSupportedFileVersion", resourceCulture);
            }
        }

        public static string IDS_OpenProductionFail
        {
            get
            {
                return ResourceManager.GetString("IDS_OpenProductionFail", resourceCulture);
            }
        }

        public static string IDS_OpenProductionFile
        {
            get
            {
                return ResourceManager.GetString("IDS_OpenProductionFile", resourceCulture);
            }
        }

        public static string IDS_OpenProductionFileTab
        {
            get
            {
                return ResourceManager.GetString("IDS_OpenProductionFileTab", resourceCulture);
            }
        }

        public static string IDS_OpenProductionUnSupportedFileVersion
        {
            get
            {
                return ResourceManager.GetString("IDS_OpenProductionUnSupportedFileVersion", resourceCulture);
            }
        }

        public static string IDS_OpenProductionUpgradeFail
        {
            get
            {
                return ResourceManager.GetString("IDS_OpenProductionUpgradeFail", resourceCulture);
            }
        }

        public static string IDS_OpenToolTip
        {
            get
            {
                return ResourceManager.GetString("IDS_OpenToolTip", resourceCulture);
            }
        }

        public static string IDS_OperatingCurrent
        {
            get
            {
                return ResourceManager.GetString("IDS_OperatingCurrent", resourceCulture);
            }
        }

        public static string IDS_OperatingLight
        {
            get
            {
                return ResourceManager.GetString("IDS_OperatingLight", resourceCulture);
            }
        }

        public static string IDS_OperatingLightOutput
        {
            get
            {
                return ResourceManager.GetString("IDS_OperatingLightOutput", resourceCulture);
            }
        }

        public static string IDS_OperatingMode
        {
            get
            {
                return ResourceManager.GetString("IDS_OperatingMode", resourceCulture);
            }
        }

        public static string IDS_OperatingTime
        {
            get
            {
                return ResourceManager.GetString("IDS_OperatingTime", resourceCulture);
            }
        }

        public static string IDS_OperatingTimeString
        {
            get
            {
                return ResourceManager.GetString("IDS_OperatingTimeString", resourceCulture);
            }
        }

        public static string IDS_OperationMode
        {
            get
            {
                return ResourceManager.GetString("IDS_OperationMode", resourceCulture);
            }
        }

        public static string IDS_Operative
        {
            get
            {
                return ResourceManager.GetString("IDS_Operative", resourceCulture);
            }
        }

        public static string IDS_OperativeColourSwitchOFF
        {
            get
            {
                return ResourceManager.GetString("IDS_OperativeColourSwitchOFF", resourceCulture);
            }
        }

        public static string IDS_OperativeColourUnit
        {
            get
            {
                return ResourceManager.GetString("IDS_OperativeColourUnit", resourceCulture);
            }
        }

        public static string IDS_OperativeDALILevelOutOfPhysicalRange
        {
            get
            {
                return ResourceManager.GetString("IDS_OperativeDALILevelOutOfPhysicalRange", resourceCulture);
            }
        }

        public static string IDS_OperativeSettings
        {
            get
            {
                return ResourceManager.GetString("IDS_OperativeSettings", resourceCulture);
            }
        }

        public static string IDS_OperativeSettingsColorOutOfPhysicalRange
        {
            get
            {
                return ResourceManager.GetString("IDS_OperativeSettingsColorOutOfPhysicalRange", resourceCulture);
            }
        }

        public static string IDS_OperativeSettingsColour
        {
            get
            {
                return ResourceManager.GetString("IDS_OperativeSettingsColour", resourceCulture);
            }
        }

        public static string IDS_Options
        {
            get
            {
                return ResourceManager.GetString("IDS_Options", resourceCulture);
            }
        }

        public static string IDS_OrderNumber
        {
            get
            {
                return ResourceManager.GetString("IDS_OrderNumber", resourceCulture);
            }
        }

        public static string IDS_SyrovioECG
        {
            get
            {
                return ResourceManager.GetString("IDS_SyrovioECG", resourceCulture);
            }
        }

        public static string IDS_SyrovioECGList
        {
            get
            {
                return ResourceManager.GetString("IDS_SyrovioECGList", resourceCulture);
            }
        }

        public static string IDS_SyrovioReport
        {
            get
            {
                return ResourceManager.GetString("IDS_SyrovioReport", resourceCulture);
            }
        }

        public static string IDS_OtherSettings
        {
            get
            {
                return ResourceManager.GetString("IDS_OtherSettings", resourceCulture);
            }
        }

        public static string IDS_OtherwiseDefaultValue
        {
            get
            {
                return ResourceManager.GetString("IDS_OtherwiseDefaultValue", resourceCulture);
            }
        }

        public static string IDS_OTProgrammer
        {
            get
            {
                return ResourceManager.GetString("IDS_OTProgrammer", resourceCulture);
            }
        }

        public static string IDS_OutOfPhysicalMinMaxValue
        {
            get
            {
                return ResourceManager.GetString("IDS_OutOfPhysicalMinMaxValue", resourceCulture);
            }
        }

        public static string IDS_OutOfRange
        {
            get
            {
                return ResourceManager.GetString("IDS_OutOfRange", resourceCulture);
            }
        }

        public static string IDS_Output
        {
            get
            {
                return ResourceManager.GetString("IDS_Output", resourceCulture);
            }
        }

        public static string IDS_OutputLevel
        {
            get
            {
                return ResourceManager.GetString("IDS_OutputLevel", resourceCulture);
            }
        }

        public static string IDS_OutputLevel1
        {
            get
            {
                return ResourceManager.GetString("IDS_OutputLevel1", resourceCulture);
            }
        }

        public static string IDS_OutputLevel2
        {
            get
            {
                return ResourceManager.GetString("IDS_OutputLevel2", resourceCulture);
            }
        }

        public static string IDS_OutputLevel21
        {
            get
            {
                return ResourceManager.GetString("IDS_OutputLevel21", resourceCulture);
            }
        }

        public static string IDS_OutputLevel3
        {
            get
            {
                return ResourceManager.GetString("IDS_OutputLevel3", resourceCulture);
            }
        }

        public static string IDS_OutputLevel31
        {
            get
            {
                return ResourceManager.GetString("IDS_OutputLevel31", resourceCulture);
            }
        }

        public static string IDS_OutputLevel4
        {
            get
            {
                return ResourceManager.GetString("IDS_OutputLevel4", resourceCulture);
            }
        }

        public static string IDS_OutputLevel41
        {
            get
            {
                return ResourceManager.GetString("IDS_OutputLevel41", resourceCulture);
            }
        }

        public static string IDS_OutputLevel5
        {
            get
            {
                return ResourceManager.GetString("IDS_OutputLevel5", resourceCulture);
            }
        }

        public static string IDS_OutputLevel51
        {
            get
            {
                return ResourceManager.GetString("IDS_OutputLevel51", resourceCulture);
            }
        }

        public static string IDS_OutputLevel6
        {
            get
            {
                return ResourceManager.GetString("IDS_OutputLevel6", resourceCulture);
            }
        }

        public static string IDS_OutputLevel61
        {
            get
            {
                return ResourceManager.GetString("IDS_OutputLevel61", resourceCulture);
            }
        }

        public static string IDS_OutputLevel7
        {
            get
            {
                return ResourceManager.GetString("IDS_OutputLevel7", resourceCulture);
            }
        }

        public static string IDS_OutputLevel71
        {
            get
            {
                return ResourceManager.GetString("IDS_OutputLevel71", resourceCulture);
            }
        }

        public static string IDS_OutputLevel8
        {
            get
            {
                return ResourceManager.GetString("IDS_OutputLevel8", resourceCulture);
            }
        }

        public static string IDS_OutputLevel81
        {
            get
            {
                return ResourceManager.GetString("IDS_OutputLevel81", resourceCulture);
            }
        }

        public static string IDS_OutputLevel9
        {
            get
            {
                return ResourceManager.GetString("IDS_OutputLevel9", resourceCulture);
            }
        }

        public static string IDS_OutputLevelEqualTo
        {
            get
            {
                return ResourceManager.GetString("IDS_OutputLevelEqualTo", resourceCulture);
            }
        }

        public static string IDS_OutputLevelGreaterThan
        {
            get
            {
                return ResourceManager.GetString("IDS_OutputLevelGreaterThan", resourceCulture);
            }
        }

        public static string IDS_OutputLevelGreaterThanOrEqualTo
        {
            get
            {
                return ResourceManager.GetString("IDS_OutputLevelGreaterThanOrEqualTo", resourceCulture);
            }
        }

        public static string IDS_OutputLevels
        {
            get
            {
                return ResourceManager.GetString("IDS_OutputLevels", resourceCulture);
            }
        }

        public static string IDS_OutputLevelString
        {
            get
            {
                return ResourceManager.GetString("IDS_OutputLevelString", resourceCulture);
            }
        }

        public static string IDS_OutputLevelValue
        {
            get
            {
                return ResourceManager.GetString("IDS_OutputLevelValue", resourceCulture);
            }
        }

        public static string IDS_Overloaded
        {
            get
            {
                return ResourceManager.GetString("IDS_Overloaded", resourceCulture);
            }
        }

        public static string IDS_OverTheLimit
        {
            get
            {
                return ResourceManager.GetString("IDS_OverTheLimit", resourceCulture);
            }
        }

        public static string IDS_Overwrite
        {
            get
            {
                return ResourceManager.GetString("IDS_Overwrite", resourceCulture);
            }
        }

        public static string IDS_OverwriteCorruptedFile
        {
            get
            {
                return ResourceManager.GetString("IDS_OverwriteCorruptedFile", resourceCulture);
            }
        }

        public static string IDS_ParallelLEDStringsPerLEDChannel
        {
            get
            {
                return ResourceManager.GetString("IDS_ParallelLEDStringsPerLEDChannel", resourceCulture);
            }
        }

        public static string IDS_ParameterNotImplemented
        {
            get
            {
                return ResourceManager.GetString("IDS_ParameterNotImplemented", resourceCulture);
            }
        }

        public static string IDS_Parameters
        {
            get
            {
                return ResourceManager.GetString("IDS_Parameters", resourceCulture);
            }
        }

        public static string IDS_Partial
        {
            get
            {
                return ResourceManager.GetString("IDS_Partial", resourceCulture);
            }
        }

        public static string IDS_Pass
        {
            get
            {
                return ResourceManager.GetString("IDS_Pass", resourceCulture);
            }
        }

        public static string IDS_PasswordLock
        {
            get
            {
                return ResourceManager.GetString("IDS_PasswordLock", resourceCulture);
            }
        }

        public static string IDS_PasswordSettings
        {
            get
            {
                return ResourceManager.GetString("IDS_PasswordSettings", resourceCulture);
            }
        }

        public static string IDS_PasswordString
        {
            get
            {
                return ResourceManager.GetString("IDS_PasswordString", resourceCulture);
            }
        }

        public static string IDS_PasswordTimeLock
        {
            get
            {
                return ResourceManager.GetString("IDS_PasswordTimeLock", resourceCulture);
            }
        }

        public static string IDS_Path
        {
            get
            {
                return ResourceManager.GetString("IDS_Path", resourceCulture);
            }
        }

        public static string IDS_PDEndFadeTime
        {
            get
            {
                return ResourceManager.GetString("IDS_PDEndFadeTime", resourceCulture);
            }
        }

        public static string IDS_PDHoldTime
        {
            get
            {
                return ResourceManager.GetString("IDS_PDHoldTime", resourceCulture);
            }
        }

        public static string IDS_PDLevel
        {
            get
            {
                return ResourceManager.GetString("IDS_PDLevel", resourceCulture);
            }
        }
    }
}
