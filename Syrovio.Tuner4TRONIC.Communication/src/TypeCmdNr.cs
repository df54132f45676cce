namespace Syrovio.Tuner4TRONIC.Communication
{
    /// <summary> 
    /// <para>Description: 
    /// This class-file is containg an enumeration whose members 
    /// specify the command numbers
    /// </para> 
    /// </summary> 
    public enum TypeCmdNr
    {
        /// <summary> 
        /// Set extended fade time
        /// </summary> 
        SetExtendedFadeTime = 48,

        /// <summary> 
        /// Set operating mode
        /// </summary> 
        SetOperatingMode = 35,

        /// <summary> 
        /// Get extended fade time
        /// </summary> 
        GetExtendedFadetTime = 168,

        /// <summary> 
        /// Get operating mode
        /// </summary> 
        GetOperatingMode = 158,

        /// <summary> 
        /// Nothing 
        /// </summary> 
        Nothing = 279,

        /// <summary> 
        /// Error 
        /// </summary> 
        Error = 280,

        /// <summary> 
        /// Unknown 
        /// </summary> 
        Cmd_Unknown = 281,

        /// <summary> 
        /// Arc Power 
        /// </summary> 
        Cmd_ArcPower = 282,

        /// <summary> 
        /// Sirius 
        /// </summary> 
        Cmd_Sirius = 283,

        /// <summary> 
        /// Coupler
        /// </summary> 
        Cmd_CouplerSignal = 284,

        /// <summary>
        /// command Init O
        /// </summary>
        CmdO_Init_O = 285,
        /// <summary>
        /// command Init R
        /// </summary>
        CmdO_Init_R = 287,
        /// <summary>
        /// command Init S
        /// </summary>
        CmdO_Init_S = 286,
        /// <summary>
        /// command Init M
        /// </summary>
        CmdO_Init_M = 289,
        /// <summary>
        /// command Init A
        /// </summary>
        CmdO_Init_A = 288,

        /// <summary> 
        /// Terminate
        /// </summary> 
        DALI_C_Terminate = 256,

        /// <summary> 
        /// Down
        /// </summary> 
        DALI_C_Down = 2,

        /// <summary> 
        /// Up
        /// </summary> 
        DALI_C_Up = 1,

        /// <summary> 
        /// Off
        /// </summary> 
        DALI_C_Off = 0,

        /// <summary> 
        /// Recall max level
        /// </summary> 
        DALI_C_RecallMaxLevel = 5,

        /// <summary> 
        /// Recall min level
        /// </summary> 
        DALI_C_RecallMinLevel = 6,

        /// <summary> 
        /// Data register
        /// </summary> 
        DALI_C_DataTransferRegister = 257,

        /// <summary> 
        /// Initialise
        /// </summary> 
        DALI_C_Initialise = 258,

        /// <summary> 
        /// Randomize
        /// </summary> 
        DALI_C_Randomize = 259,

        /// <summary> 
        /// Compare
        /// </summary> 
        DALI_C_Compare = 260,

        /// <summary> 
        /// Withdraw
        /// </summary> 
        DALI_C_Withdraw = 261,

        /// <summary> 
        /// Search adress H
        /// </summary> 
        DALI_C_SearchAddrH = 264,

        /// <summary> 
        /// Search address M
        /// </summary> 
        DALI_C_SearchAddrM = 265,

        /// <summary> 
        /// Search address L
        /// </summary> 
        DALI_C_SearchAddrL = 266,

        /// <summary>
        /// Program short address
        /// </summary>
        DALI_C_ProgramShortAddress = 267,

        /// <summary>
        /// Verify short address
        /// </summary>
        DALI_C_VerifyShortAddress = 268,

        /// <summary>
        /// Query short address
        /// </summary>
        DALI_C_QueryShortAddress = 269,

        /// <summary>
        /// Physical selection
        /// </summary>
        DALI_C_PhysicalSelection = 270,

        /// <summary> 
        /// Enable
        /// </summary> 
        DALI_C_EnableDeviceType1 = 272,

        /// <summary> 
        /// Enable
        /// </summary> 
        DALI_C_EnableDeviceType2 = 272,

        /// <summary> 
        /// Enable
        /// </summary> 
        DALI_C_EnableDeviceType3 = 272,

        /// <summary> 
        /// Enable
        /// </summary> 
        DALI_C_EnableDeviceType4 = 272,

        /// <summary> 
        /// Enable
        /// </summary> 
        DALI_C_EnableDeviceType5 = 272,

        /// <summary> 
        /// Enable
        /// </summary> 
        DALI_C_EnableDeviceType6 = 272,

        /// <summary> 
        /// Enable
        /// </summary> 
        DALI_C_EnableDeviceType7 = 272,

        /// <summary>
        /// Device Type 1 Rest
        /// </summary>
        DALI_C_DeviceType_1_Rest = 224,

        /// <summary>
        /// Device Type 1 ReLLight_ResetInhibit
        /// </summary>
        DALI_C_DeviceType_1_ReLLight_ResetInhibit = 226,

        /// <summary>
        /// Device Type 1 Inhibit
        /// </summary>
        DALI_C_DeviceType_1_Inhibit = 225,

        /// <summary>
        /// Device Type 1: StartFunctionTest
        /// </summary>
        DALI_C_DeviceType_1_StartFunctionTest = 227,

        /// <summary>
        /// Device Type 1: StartDurationTest
        /// </summary>
        DALI_C_DeviceType_1_StartDurationTest = 228,

        /// <summary>
        /// Device Type 1: StopTest
        /// </summary>
        DALI_C_DeviceType_1_StopTest = 229,

        /// <summary>
        /// Device Type 1: ResetFunctionTestDoneFlag
        /// </summary>
        DALI_C_DeviceType_1_ResetFunctionTestDoneFlag = 230,

        /// <summary>
        /// Device Type 1: ResetDurationTestDoneFlag
        /// </summary>
        DALI_C_DeviceType_1_ResetDurationTestDoneFlag = 231,

        /// <summary>
        /// Device Type 1: ResetLampTime
        /// </summary>
        DALI_C_DeviceType_1_ResetLampTime = 232,

        /// <summary>
        /// Device Type 1: StoreDtrAsEmergencyLevel
        /// </summary>
        DALI_C_DeviceType_1_StoreDtrAsEmergencyLevel = 233,

        /// <summary>
        /// Device Type 1: StoreTestDelayTimeHighByte
        /// </summary>
        DALI_C_DeviceType_1_StoreTestDelayTimeHighByte = 234,

        /// <summary>
        /// Device Type 1: StoreTestDelayTimeLowByte
        /// </summary>
        DALI_C_DeviceType_1_StoreTestDelayTimeLowByte = 235,

        /// <summary>
        /// Device Type 1: StoreFunctionTestInterval
        /// </summary>
        DALI_C_DeviceType_1_StoreFunctionTestInterval = 236,

        /// <summary>
        /// Device Type 1: StoreDurationTestInterval
        /// </summary>
        DALI_C_DeviceType_1_StoreDurationTestInterval = 237,

        /// <summary>
        /// Device Type 1: StoreTestExecutionTimeout
        /// </summary>
        DALI_C_DeviceType_1_StoreTestExecutionTimeout = 238,

        /// <summary>
        /// Device Type 1: StorePrologTime
        /// </summary>
        DALI_C_DeviceType_1_StorePrologTime = 239,

        /// <summary>
        /// Device Type 1: StartIdentification
        /// </summary>
        DALI_C_DeviceType_1_StartIdentification = 240,

        /// <summary>
        /// Device Type 1: QueryBatteryCharge
        /// </summary>
        DALI_C_DeviceType_1_QueryBatteryCharge = 241,

        /// <summary>
        /// Device Type 1: QueryTestTiming
        /// </summary>
        DALI_C_DeviceType_1_QueryTestTiming = 242,

        /// <summary>
        /// Device Type 1: QueryDurationTestResult
        /// </summary>
        DALI_C_DeviceType_1_QueryDurationTestResult = 243,

        /// <summary>
        /// Device Type 1: QueryLampEmergencyTime
        /// </summary>
        DALI_C_DeviceType_1_QueryLampEmergencyTime = 244,

        /// <summary>
        /// Device Type 1: QueryLampTotalOperationTime
        /// </summary>
        DALI_C_DeviceType_1_QueryLampTotalOperationTime = 245,

        /// <summary>
        /// Device Type 1: QueryEmergencyLevel
        /// </summary>
        DALI_C_DeviceType_1_QueryEmergencyLevel = 246,

        /// <summary>
        /// Device Type 1: QueryEmergencyMinLevel
        /// </summary>
        DALI_C_DeviceType_1_QueryEmergencyMinLevel = 247,

        /// <summary>
        /// Device Type 1: QueryEmergencyMaxLevel
        /// </summary>
        DALI_C_DeviceType_1_QueryEmergencyMaxLevel = 248,

        /// <summary>
        /// Device Type 1: QueyRatedDuration
        /// </summary>
        DALI_C_DeviceType_1_QueyRatedDuration = 249,

        /// <summary>
        /// Device Type 1: QueryEmergencyMode
        /// </summary>
        DALI_C_DeviceType_1_QueryEmergencyMode = 250,

        /// <summary>
        /// Device Type 1: QueryFeatures
        /// </summary>
        DALI_C_DeviceType_1_QueryFeatures = 251,

        /// <summary>
        /// Device Type 1: QueryFailureState
        /// </summary>
        DALI_C_DeviceType_1_QueryFailureState = 252,

        /// <summary>
        /// Device Type 1: QueryEmergencyStatus
        /// </summary>
        DALI_C_DeviceType_1_QueryEmergencyStatus = 253,

        /// <summary>
        /// Device Type 1: PerformDtrSelectedFunction
        /// </summary>
        DALI_C_DeviceType_1_PerformDtrSelectedFunction = 254,

        /// <summary> 
        /// Group 0
        /// </summary> 
        DALI_C_AddToGroup_0 = 96,

        /// <summary> 
        /// Group 1
        /// </summary> 
        DALI_C_AddToGroup_1 = 97,

        /// <summary> 
        /// Group 2
        /// </summary> 
        DALI_C_AddToGroup_2 = 98,

        /// <summary> 
        /// Group 3
        /// </summary> 
        DALI_C_AddToGroup_3 = 99,

        /// <summary> 
        /// Group 4
        /// </summary> 
        DALI_C_AddToGroup_4 = 100,

        /// <summary> 
        /// Group 5
        /// </summary> 
        DALI_C_AddToGroup_5 = 101,

        /// <summary> 
        /// Group 6
        /// </summary> 
        DALI_C_AddToGroup_6 = 102,

        /// <summary> 
        /// Group 7
        /// </summary> 
        DALI_C_AddToGroup_7 = 103,

        /// <summary> 
        /// Group 8
        /// </summary> 
        DALI_C_AddToGroup_8 = 104,

        /// <summary> 
        /// Group 9
        /// </summary> 
        DALI_C_AddToGroup_9 = 105,

        /// <summary> 
        /// Group 10
        /// </summary> 
        DALI_C_AddToGroup_10 = 106,

        /// <summary> 
        /// Group 11
        /// </summary> 
        DALI_C_AddToGroup_11 = 107,

        /// <summary> 
        /// Group 12
        /// </summary> 
        DALI_C_AddToGroup_12 = 108,

        /// <summary> 
        /// Group 13
        /// </summary> 
        DALI_C_AddToGroup_13 = 109,

        /// <summary> 
        /// Group 14
        /// </summary> 
        DALI_C_AddToGroup_14 = 110,

        /// <summary> 
        /// Group 15
        /// </summary> 
        DALI_C_AddToGroup_15 = 111,

        /// <summary> 
        /// Scene 0
        /// </summary> 
        DALI_C_GoToScene_0 = 16,

        /// <summary> 
        /// Scene 1
        /// </summary> 
        DALI_C_GoToScene_1 = 17,

        /// <summary> 
        /// Scene 2
        /// </summary> 
        DALI_C_GoToScene_2 = 18,

        /// <summary> 
        /// Scene 3
        /// </summary> 
        DALI_C_GoToScene_3 = 19,

        /// <summary> 
        /// Scene 4
        /// </summary> 
        DALI_C_GoToScene_4 = 20,

        /// <summary> 
        /// Scene 5
        /// </summary> 
        DALI_C_GoToScene_5 = 21,

        /// <summary> 
        /// Scene 6
        /// </summary> 
        DALI_C_GoToScene_6 = 22,

        /// <summary> 
        /// Scene 7
        /// </summary> 
        DALI_C_GoToScene_7 = 23,

        /// <summary> 
        /// Scene 8
        /// </summary> 
        DALI_C_GoToScene_8 = 24,

        /// <summary> 
        /// Scene 9
        /// </summary> 
        DALI_C_GoToScene_9 = 25,

        /// <summary> 
        /// Scene 10
        /// </summary> 
        DALI_C_GoToScene_10 = 26,

        /// <summary> 
        /// Scene 11
        /// </summary> 
        DALI_C_GoToScene_11 = 27,

        /// <summary> 
        /// Scene 12
        /// </summary> 
        DALI_C_GoToScene_12 = 28,

        /// <summary> 
        /// Scene 13
        /// </summary> 
        DALI_C_GoToScene_13 = 29,

        /// <summary> 
        /// Scene 14
        /// </summary> 
        DALI_C_GoToScene_14 = 30,

        /// <summary> 
        /// Scene 15
        /// </summary> 
        DALI_C_GoToScene_15 = 31,

        /// <summary> 
        /// Step up
        /// </summary> 
        DALI_C_StepUp = 3,

        /// <summary> 
        /// Step down
        /// </summary> 
        DALI_C_StepDown = 4,

        /// <summary> 
        /// Step down and off
        /// </summary> 
        DALI_C_StepDownAndOff = 7,

        /// <summary> 
        /// Step up and on
        /// </summary> 
        DALI_C_StepUpAndOn = 8,

        /// <summary> 
        /// Reset
        /// </summary> 
        DALI_C_Reset = 32,

        /// <summary> 
        /// StoreActualLevelInTheDtr
        /// </summary> 
        DALI_C_StoreActualLevelInTheDtr = 33,

        /// <summary>
        /// Store the DTR as max level
        /// </summary>
        DALI_C_StoreTheDtrAsMaxLevel = 42,

        /// <summary>
        /// Store the DTR as min level
        /// </summary>
        DALI_C_StoreTheDtrAsMinLevel = 43,

        /// <summary>
        /// Store the DTR as system failure level
        /// </summary>
        DALI_C_StoreTheDtrAsSystemFailureLevel = 44,

        /// <summary>
        /// Store the DTR as power on level
        /// </summary>
        DALI_C_StoreTheDtrAsPowerOnlevel = 45,

        /// <summary>
        /// Store the DTR as fade time
        /// </summary>
        DALI_C_StoreTheDtrAsFadeTime = 46,

        /// <summary>
        /// Store the DTR as fade rate
        /// </summary>
        DALI_C_StoreTheDtrAsFadeRate = 47,

        /// <summary> 
        /// Store the DTR as scene 0
        /// </summary> 
        DALI_C_StoreTheDtrAsScene_0 = 64,

        /// <summary> 
        /// Store the DTR as scene 1
        /// </summary> 
        DALI_C_StoreTheDtrAsScene_1 = 65,

        /// <summary> 
        /// Store the DTR as scene 2
        /// </summary> 
        DALI_C_StoreTheDtrAsScene_2 = 66,

        /// <summary> 
        /// Store the DTR as scene 3
        /// </summary> 
        DALI_C_StoreTheDtrAsScene_3 = 67,

        /// <summary> 
        /// Store the DTR as scene 4
        /// </summary> 
        DALI_C_StoreTheDtrAsScene_4 = 68,

        /// <summary> 
        /// Store the DTR as scene 5
        /// </summary> 
        DALI_C_StoreTheDtrAsScene_5 = 69,

        /// <summary> 
        /// Store the DTR as scene 6
        /// </summary> 
        DALI_C_StoreTheDtrAsScene_6 = 70,

        /// <summary> 
        /// Store the DTR as scene 7
        /// </summary> 
        DALI_C_StoreTheDtrAsScene_7 = 71,

        /// <summary> 
        /// Store the DTR as scene 8
        /// </summary> 
        DALI_C_StoreTheDtrAsScene_8 = 72,

        /// <summary> 
        /// Store the DTR as scene 9
        /// </summary> 
        DALI_C_StoreTheDtrAsScene_9 = 73,

        /// <summary> 
        /// Store the DTR as scene 10
        /// </summary> 
        DALI_C_StoreTheDtrAsScene_10 = 74,

        /// <summary> 
        /// Store the DTR as scene 11
        /// </summary> 
        DALI_C_StoreTheDtrAsScene_11 = 75,

        /// <summary> 
        /// Store the DTR as scene 12
        /// </summary> 
        DALI_C_StoreTheDtrAsScene_12 = 76,

        /// <summary> 
        /// Store the DTR as scene 13
        /// </summary> 
        DALI_C_StoreTheDtrAsScene_13 = 77,

        /// <summary> 
        /// Store the DTR as scene 14
        /// </summary> 
        DALI_C_StoreTheDtrAsScene_14 = 78,

        /// <summary> 
        /// Store the DTR as scene 15
        /// </summary> 
        DALI_C_StoreTheDtrAsScene_15 = 79,

        /// <summary> 
        /// Remove from scene 0
        /// </summary> 
        DALI_C_RemoveFromScene_0 = 80,

        /// <summary> 
        /// Remove from scene 1
        /// </summary> 
        DALI_C_RemoveFromScene_1 = 81,

        /// <summary> 
        /// Remove from scene 2
        /// </summary> 
        DALI_C_RemoveFromScene_2 = 82,

        /// <summary> 
        /// Remove from scene 3
        /// </summary> 
        DALI_C_RemoveFromScene_3 = 83,

        /// <summary> 
        /// Remove from scene 4
        /// </summary> 
        DALI_C_RemoveFromScene_4 = 84,

        /// <summary> 
        /// Remove from scene 5
        /// </summary> 
        DALI_C_RemoveFromScene_5 = 85,

        /// <summary> 
        /// Remove from scene 6
        /// </summary> 
        DALI_C_RemoveFromScene_6 = 86,

        /// <summary> 
        /// Remove from scene 7
        /// </summary> 
        DALI_C_RemoveFromScene_7 = 87,

        /// <summary> 
        /// Remove from scene 8
        /// </summary> 
        DALI_C_RemoveFromScene_8 = 88,

        /// <summary> 
        /// Remove from scene 9
        /// </summary> 
        DALI_C_RemoveFromScene_9 = 89,

        /// <summary> 
        /// Remove from scene 10
        /// </summary> 
        DALI_C_RemoveFromScene_10 = 90,

        /// <summary> 
        /// Remove from scene 11
        /// </summary> 
        DALI_C_RemoveFromScene_11 = 91,

        /// <summary> 
        /// Remove from scene 12
        /// </summary> 
        DALI_C_RemoveFromScene_12 = 92,

        /// <summary> 
        /// Remove from scene 13
        /// </summary> 
        DALI_C_RemoveFromScene_13 = 93,

        /// <summary> 
        /// Remove from scene 14
        /// </summary> 
        DALI_C_RemoveFromScene_14 = 94,

        /// <summary> 
        /// Remove from scene 15
        /// </summary> 
        DALI_C_RemoveFromScene_15 = 95,

        /// <summary> 
        /// Remove from group 0
        /// </summary> 
        DALI_C_RemoveFromGroup_0 = 112,

        /// <summary> 
        /// Remove from group 1
        /// </summary> 
        DALI_C_RemoveFromGroup_1 = 113,

        /// <summary> 
        /// Remove from group 2
        /// </summary> 
        DALI_C_RemoveFromGroup_2 = 114,

        /// <summary> 
        /// Remove from group 3
        /// </summary> 
        DALI_C_RemoveFromGroup_3 = 115,

        /// <summary> 
        /// Remove from group 4
        /// </summary> 
        DALI_C_RemoveFromGroup_4 = 116,

        /// <summary> 
        /// Remove from group 5
        /// </summary> 
        DALI_C_RemoveFromGroup_5 = 117,

        /// <summary> 
        /// Remove from group 6
        /// </summary> 
        DALI_C_RemoveFromGroup_6 = 118,

        /// <summary> 
        /// Remove from group 7
        /// </summary> 
        DALI_C_RemoveFromGroup_7 = 119,

        /// <summary> 
        /// Remove from group 8
        /// </summary> 
        DALI_C_RemoveFromGroup_8 = 120,

        /// <summary> 
        /// Remove from group 9
        /// </summary> 
        DALI_C_RemoveFromGroup_9 = 121,

        /// <summary> 
        /// Remove from group 10
        /// </summary> 
        DALI_C_RemoveFromGroup_10 = 122,

        /// <summary> 
        /// Remove from group 11
        /// </summary> 
        DALI_C_RemoveFromGroup_11 = 123,

        /// <summary> 
        /// Remove from group 12
        /// </summary> 
        DALI_C_RemoveFromGroup_12 = 124,

        /// <summary> 
        /// Remove from group 13
        /// </summary> 
        DALI_C_RemoveFromGroup_13 = 125,

        /// <summary> 
        /// Remove from group 14
        /// </summary> 
        DALI_C_RemoveFromGroup_14 = 126,

        /// <summary> 
        /// Remove from group 15
        /// </summary> 
        DALI_C_RemoveFromGroup_15 = 127,

        /// <summary> 
        /// Store DTR as Short Address
        /// </summary> 
        DALI_C_StoreDtrAsShortAddress = 128,

        /// <summary>
        /// Enable Write Memory
        /// </summary>
        DALI_C_EnableWriteMemory = 129,

        /// <summary>
        /// Query Control Gear
        /// </summary>
        DALI_C_QueryControlGear = 145,

        /// <summary>
        /// Query Status
        /// </summary>
        DALI_C_QueryStatus = 144,

        /// <summary>
        /// Query Lamp Faulure
        /// </summary>
        DALI_C_QueryLampFaulure = 146,

        /// <summary>
        /// Query Lamp Power On
        /// </summary>
        DALI_C_QueryLampPowerOn = 147,

        /// <summary>
        /// Query Limit Error
        /// </summary>
        DALI_C_QueryLimitError = 148,

        /// <summary>
        /// Query Reset State
        /// </summary>
        DALI_C_QueryResetState = 149,

        /// <summary>
        /// Query Missing Short Address
        /// </summary>
        DALI_C_QueryMissingShortAddress = 150,

        /// <summary>
        /// Query Version Number
        /// </summary>
        DALI_C_QueryVersionNumber = 151,

        /// <summary>
        /// Query DTR
        /// </summary>
        DALI_C_QueryDTR = 152,

        /// <summary>
        /// Query Device Type
        /// </summary>
        DALI_C_QueryDeviceType = 153,

        /// <summary>
        /// Query Physical Minimum Level
        /// </summary>
        DALI_C_QueryPhysicalMinimumLevel = 154,

        /// <summary>
        /// Query Power Failure
        /// </summary>
        DALI_C_QueryPowerFailure = 155,

        /// <summary>
        /// DALI Query DTR1
        /// </summary>
        DALI_C_QueryDTR1 = 156,

        /// <summary>
        /// DALI Query DTR2
        /// </summary>
        DALI_C_QueryDTR2 = 157,

        /// <summary>
        /// DALI Query Actual Level
        /// </summary>
        DALI_C_QueryActualLevel = 160,

        /// <summary>
        /// DALI Query Max Level
        /// </summary>
        DALI_C_QueryMaxLevel = 161,

        /// <summary>
        /// DALI Query Min Level
        /// </summary>
        DALI_C_QueryMinLevel = 162,

        /// <summary>
        /// DALI Query Power On Level
        /// </summary>
        DALI_C_QueryPowerOnLevel = 163,

        /// <summary>
        /// DALI Query System Failure Level
        /// </summary>
        DALI_C_QuerySystemFailureLevel = 164,

        /// <summary>
        /// DALI Query Fade Time Rate
        /// </summary>
        DALI_C_QueryFadeTimeRate = 165,

        /// <summary>
        /// Query Groups (0-7)
        /// </summary>
        DALI_C_QueryGroups_0_7 = 192,

        /// <summary>
        /// Query Groups (8-15)
        /// </summary>
        DALI_C_QueryGroups_8_15 = 193,

        /// <summary>
        /// Query Random Address Low
        /// </summary>
        DALI_C_QueryRandomAddressLow = 196,

        /// <summary>
        /// Query Random Address Mid
        /// </summary>
        DALI_C_QueryRandomAddressMid = 195,

        /// <summary>
        /// Query Random Address High
        /// </summary>
        DALI_C_QueryRandomAddressHigh = 194,

        /// <summary>
        /// Read Memory Location
        /// </summary>
        DALI_C_ReadMemoryLocation = 197,

        /// <summary> 
        /// Query Scene Level 0
        /// </summary> 
        DALI_C_QuerySceneLevel_0 = 176,

        /// <summary> 
        /// Query Scene Level 1
        /// </summary> 
        DALI_C_QuerySceneLevel_1 = 177,

        /// <summary> 
        /// Query Scene Level 2
        /// </summary> 
        DALI_C_QuerySceneLevel_2 = 178,

        /// <summary> 
        /// Query Scene Level 3
        /// </summary> 
        DALI_C_QuerySceneLevel_3 = 179,

        /// <summary> 
        /// Query Scene Level 4
        /// </summary> 
        DALI_C_QuerySceneLevel_4 = 180,

        /// <summary> 
        /// Query Scene Level 5
        /// </summary> 
        DALI_C_QuerySceneLevel_5 = 181,

        /// <summary> 
        /// Query Scene Level 6
        /// </summary> 
        DALI_C_QuerySceneLevel_6 = 182,

        /// <summary> 
        /// Query Scene Level 7
        /// </summary> 
        DALI_C_QuerySceneLevel_7 = 183,

        /// <summary> 
        /// Query Scene Level 8
        /// </summary> 
        DALI_C_QuerySceneLevel_8 = 184,

        /// <summary> 
        /// Query Scene Level 9
        /// </summary> 
        DALI_C_QuerySceneLevel_9 = 185,

        /// <summary> 
        /// Query Scene Level 10
        /// </summary> 
        DALI_C_QuerySceneLevel_10 = 186,

        /// <summary> 
        /// Query Scene Level 11
        /// </summary> 
        DALI_C_QuerySceneLevel_11 = 187,

        /// <summary> 
        /// Query Scene Level 12
        /// </summary> 
        DALI_C_QuerySceneLevel_12 = 188,

        /// <summary> 
        /// Query Scene Level 13
        /// </summary> 
        DALI_C_QuerySceneLevel_13 = 189,

        /// <summary> 
        /// Query Scene Level 14
        /// </summary> 
        DALI_C_QuerySceneLevel_14 = 190,

        /// <summary> 
        /// Query Scene Level 15
        /// </summary> 
        DALI_C_QuerySceneLevel_15 = 191,

        /// <summary>
        /// DataTransferRegister1
        /// </summary>
        DALI_C_DataTransferRegister1 = 273,

        /// <summary>
        /// DataTransferRegister2
        /// </summary>
        DALI_C_DataTransferRegister2 = 274,

        /// <summary>
        /// Write memory location
        /// </summary>
        DALI_C_WriteMemoryLocation = 275,

        /// <summary>
        /// Query Extended version number
        /// </summary>
        DALI_C_QueryExtendedVersionNumber = 255,

        /// <summary>
        /// Enable DAPC sequence
        /// </summary>
        DALI_C_EnableDapcSequence = 9,

        /// <summary>
        /// Device Type 2: QueryHidFeatures
        /// </summary>
        DALI_C_DeviceType_2_QueryHidFeatures = 250,

        /// <summary>
        /// Device Type 2: QueryActualHidFailure
        /// </summary>
        DALI_C_DeviceType_2_QueryActualHidFailure = 251,

        /// <summary>
        /// Device Type 2: QueryStoredHidFailure
        /// </summary>
        DALI_C_DeviceType_2_QueryStoredHidFailure = 252,

        /// <summary>
        /// Device Type 2: QueryHidStatus
        /// </summary>
        DALI_C_DeviceType_2_QueryHidStatus = 253,

        /// <summary>
        /// Device Type 2: ResetStoredHidFailure
        /// </summary>
        DALI_C_DeviceType_2_ResetStoredHidFailure = 224,

        /// <summary>
        /// Device Type 2: StartIdentification
        /// </summary>
        DALI_C_DeviceType_2_StartIdentification = 240,

        /// <summary>
        /// Device Type 2: QueryThermalLoad
        /// </summary>
        DALI_C_DeviceType_2_QueryThermalLoad = 241,

        /// <summary>
        /// Device Type 2: QueryThermalOverloadTimeHB
        /// </summary>
        DALI_C_DeviceType_2_QueryThermalOverloadTimeHB = 242,

        /// <summary>
        /// Device Type 2: QueryThermalOverloadTimeLB
        /// </summary>
        DALI_C_DeviceType_2_QueryThermalOverloadTimeLB = 243,

        /// <summary>
        /// Device Type 3: ReferenceSystemPower
        /// </summary>
        DALI_C_DeviceType_3_ReferenceSystemPower = 224,

        /// <summary>
        /// Device Type 3: EnableCurrentProtector
        /// </summary>
        DALI_C_DeviceType_3_EnableCurrentProtector = 225,

        /// <summary>
        /// Device Type 3: DisableCurrentProtector
        /// </summary>
        DALI_C_DeviceType_3_DisableCurrentProtector = 226,

        /// <summary>
        /// Device Type 3: QueryFeatures
        /// </summary>
        DALI_C_DeviceType_3_QueryFeatures = 240,

        /// <summary>
        /// Device Type 3: QueryThermalLoad
        /// </summary>
        DALI_C_DeviceType_3_QueryThermalLoad = 241,

        /// <summary>
        /// Device Type 3: QueryShortCircuit
        /// </summary>
        DALI_C_DeviceType_3_QueryShortCircuit = 242,

        /// <summary>
        /// Device Type 3: QueryOpenCircuit
        /// </summary>
        DALI_C_DeviceType_3_QueryOpenCircuit = 243,

        /// <summary>
        /// Device Type 3: QueryLoadDecrease
        /// </summary>
        DALI_C_DeviceType_3_QueryLoadDecrease = 244,

        /// <summary>
        /// Device Type 3: QueryLoadIncrease
        /// </summary>
        DALI_C_DeviceType_3_QueryLoadIncrease = 245,

        /// <summary>
        /// Device Type 3: QueryCurrentProtectorActive
        /// </summary>
        DALI_C_DeviceType_3_QueryCurrentProtectorActive = 246,

        /// <summary>
        /// Device Type 3: QueryThermalShutDown
        /// </summary>
        DALI_C_DeviceType_3_QueryThermalShutDown = 247,

        /// <summary>
        /// Device Type 3: QueryThermalOverload
        /// </summary>
        DALI_C_DeviceType_3_QueryThermalOverload = 248,

        /// <summary>
        /// Device Type 3: QueryReferenceRunning
        /// </summary>
        DALI_C_DeviceType_3_QueryReferenceRunning = 249,

        /// <summary>
        /// Device Type 3: QueryReferenceMeasurmentFailed
        /// </summary>
        DALI_C_DeviceType_3_QueryReferenceMeasurmentFailed = 250,

        /// <summary>
        /// Device Type 3: QueryCurrentProtectorEnabled 
        /// </summary>
        DALI_C_DeviceType_3_QueryCurrentProtectorEnabled = 251,

        /// <summary>
        /// Device Type 4: ReferenceSystemPower
        /// </summary>
        DALI_C_DeviceType_4_ReferenceSystemPower = 224,

        /// <summary>
        /// Device Type 4: SelectDimmingCurve
        /// </summary>
        DALI_C_DeviceType_4_SelectDimmingCurve = 225,

        /// <summary>
        /// Device Type 4: QueryFeatures
        /// </summary>
        DALI_C_DeviceType_4_QueryFeatures = 240,

        /// <summary>
        /// Device Type 4: QueryDimmingCurve
        /// </summary>
        DALI_C_DeviceType_4_QueryDimmingCurve = 238,

        /// <summary>
        /// Device Type 4: QueryDimmingStatus
        /// </summary>
        DALI_C_DeviceType_4_QueryDimmingStatus = 239,

        /// <summary>
        /// Device Type 4: QueryRmsSupplyVoltage
        /// </summary>
        DALI_C_DeviceType_4_QueryRmsSupplyVoltage = 243,

        /// <summary>
        /// Device Type 4: QuerySupplyFrequency
        /// </summary>
        DALI_C_DeviceType_4_QuerySupplyFrequency = 244,

        /// <summary>
        /// Device Type 4: QueryRmsLoadVoltage
        /// </summary>
        DALI_C_DeviceType_4_QueryRmsLoadVoltage = 245,

        /// <summary>
        /// Device Type 4: QueryRmsLoadCurrent
        /// </summary>
        DALI_C_DeviceType_4_QueryRmsLoadCurrent = 246,


        /// <summary>
        /// Device Type 4: QueryRealLoadPower
        /// </summary>
        DALI_C_DeviceType_4_QueryRealLoadPower = 247,

        /// <summary>
        /// Device Type 4: QueryLoadRating
        /// </summary>
        DALI_C_DeviceType_4_QueryLoadRating = 248,

        /// <summary>
        /// Device Type 4: QueryReferenceRunning
        /// </summary>
        DALI_C_DeviceType_4_QueryReferenceRunning = 249,

        /// <summary>
        /// Device Type 4: QueryReferenceMeasurmentFailed
        /// </summary>
        DALI_C_DeviceType_4_QueryReferenceMeasurmentFailed = 250,


        /// <summary>
        /// Device Type 4: QueryDimmerTemperature
        /// </summary>
        DALI_C_DeviceType_4_QueryDimmerTemperature = 242,


        /// <summary>
        /// Device Type 4: QueryFailureStatus
        /// </summary>
        DALI_C_DeviceType_4_QueryFailureStatus = 241,

        /// <summary>
        /// Device Type 5: SetOutputRangeTo1V_10V
        /// </summary>
        DALI_C_DeviceType_5_SetOutputRangeTo1V_10V = 224,

        /// <summary>
        /// Device Type 5: SetOutputRangeTo0V_10V
        /// </summary>
        DALI_C_DeviceType_5_SetOutputRangeTo0V_10V = 225,

        /// <summary>
        /// Device Type 5: SwitchOnInternalPull_Up
        /// </summary>
        DALI_C_DeviceType_5_SwitchOnInternalPull_Up = 226,

        /// <summary>
        /// Device Type 5: SwitchOffInternalPull_Up
        /// </summary>
        DALI_C_DeviceType_5_SwitchOffInternalPull_Up = 227,

        /// <summary>
        /// Device Type 5: StoreDtrAsPhysicalMinimum
        /// </summary>
        DALI_C_DeviceType_5_StoreDtrAsPhysicalMinimum = 228,

        /// <summary>
        /// Device Type 5: SelectDimmingCurve
        /// </summary>
        DALI_C_DeviceType_5_SelectDimmingCurve = 229,

        /// <summary>
        /// Device Type 5: ResetConverterSettings
        /// </summary>
        DALI_C_DeviceType_5_ResetConverterSettings = 230,

        /// <summary>
        /// Device Type 5: QueryConverterFeatures
        /// </summary>
        DALI_C_DeviceType_5_QueryConverterFeatures = 240,

        /// <summary>
        /// Device Type 5: QueryDimmingCurve
        /// </summary>
        DALI_C_DeviceType_5_QueryDimmingCurve = 238,

        /// <summary>
        /// Device Type 5: QueryOutputLevel
        /// </summary>
        DALI_C_DeviceType_5_QueryOutputLevel = 239,

        /// <summary>
        /// Device Type 5: QueryConverterStatus
        /// </summary>
        DALI_C_DeviceType_5_QueryConverterStatus = 242,

        /// <summary>
        /// Device Type 5: QueryFailureStatus
        /// </summary>
        DALI_C_DeviceType_5_QueryFailureStatus = 241,

        /// <summary>
        /// Device Type 6: EnableCurrentProtector
        /// </summary>
        DALI_C_DeviceType_6_EnableCurrentProtector = 225,

        /// <summary>
        /// Device Type 6: DisableCurrentProtector
        /// </summary>
        DALI_C_DeviceType_6_DisableCurrentProtector = 226,

        /// <summary>
        /// Device Type 6: SelectDimmingCurve
        /// </summary>
        DALI_C_DeviceType_6_SelectDimmingCurve = 227,

        /// <summary>
        /// Device Type 6: StoreDtrAsFastFadeTime
        /// </summary>
        DALI_C_DeviceType_6_StoreDtrAsFastFadeTime = 228,

        /// <summary>
        /// Device Type 6: ReferenceSystemPower
        /// </summary>
        DALI_C_DeviceType_6_ReferenceSystemPower = 224,

        /// <summary>
        /// Device Type 6: QueryFeatures
        /// </summary>
        DALI_C_DeviceType_6_QueryFeatures = 240,

        /// <summary>
        /// Device Type 6: QueryOpenCircuit
        /// </summary>
        DALI_C_DeviceType_6_QueryOpenCircuit = 243,

        /// <summary>
        /// Device Type 6: QueryShortCircuit
        /// </summary>
        DALI_C_DeviceType_6_QueryShortCircuit = 242,

        /// <summary>
        /// Device Type 6: QueryDimmingCurve
        /// </summary>
        DALI_C_DeviceType_6_QueryDimmingCurve = 238,

        /// <summary>
        /// Device Type 6: QueryLoadDecrease
        /// </summary>
        DALI_C_DeviceType_6_QueryLoadDecrease = 244,

        /// <summary>
        /// Device Type 6: QueryLoadIncrease
        /// </summary>
        DALI_C_DeviceType_6_QueryLoadIncrease = 245,

        /// <summary>
        /// Device Type 6: QueryCurrentProtectorActive
        /// </summary>
        DALI_C_DeviceType_6_QueryCurrentProtectorActive = 246,

        /// <summary>
        /// Device Type 6: QueryThermalShutDown
        /// </summary>
        DALI_C_DeviceType_6_QueryThermalShutDown = 247,

        /// <summary>
        /// Device Type 6: QueryThermalOverload
        /// </summary>
        DALI_C_DeviceType_6_QueryThermalOverload = 248,

        /// <summary>
        /// Device Type 6: QueryReferenceRunning
        /// </summary>
        DALI_C_DeviceType_6_QueryReferenceRunning = 249,

        /// <summary>
        /// Device Type 6: QueryReferenceMeasurmentFailed
        /// </summary>
        DALI_C_DeviceType_6_QueryReferenceMeasurmentFailed = 250,

        /// <summary>
        /// Device Type 6: QueryCurrentProtectorEnabled
        /// </summary>
        DALI_C_DeviceType_6_QueryCurrentProtectorEnabled = 251,

        /// <summary>
        /// Device Type 6: QueryFailureStatus
        /// </summary>
        DALI_C_DeviceType_6_QueryFailureStatus = 241,

        /// <summary>
        /// Device Type 6: QueryOperationMode
        /// </summary>
        DALI_C_DeviceType_6_QueryOperationMode = 252,

        /// <summary>
        /// Device Type 6: QueryFastFadeTime
        /// </summary>
        DALI_C_DeviceType_6_QueryFastFadeTime = 253,

        /// <summary>
        /// Device Type 6: QueryMinFastFadeTime
        /// </summary>
        DALI_C_DeviceType_6_QueryMinFastFadeTime = 254,

        /// <summary>
        /// Device Type 6: QueryPossibleOpertingModes
        /// </summary>
        DALI_C_DeviceType_6_QueryPossibleOpertingModes = 239,

        /// <summary>
        /// Device Type 6: QueyGearType
        /// </summary>
        DALI_C_DeviceType_6_QueyGearType = 237,

        /// <summary>
        /// Device Type 7: ReferenceSystemPower
        /// </summary>
        DALI_C_DeviceType_7_ReferenceSystemPower = 224,

        /// <summary>
        /// Device Type 7: StoreDtrAsUpSwitchOnThreshold
        /// </summary>
        DALI_C_DeviceType_7_StoreDtrAsUpSwitchOnThreshold = 225,

        /// <summary>
        /// Device Type 7: StoreDtrAsUpSwithcOffThreshold
        /// </summary>
        DALI_C_DeviceType_7_StoreDtrAsUpSwithcOffThreshold = 226,

        /// <summary>
        /// Device Type 7: StoreDtrAsDownSwitchOnThreshold
        /// </summary>
        DALI_C_DeviceType_7_StoreDtrAsDownSwitchOnThreshold = 227,

        /// <summary>
        /// Device Type 7: StoreDtrAsDownSwitchOffThreshold
        /// </summary>
        DALI_C_DeviceType_7_StoreDtrAsDownSwitchOffThreshold = 228,

        /// <summary>
        /// Device Type 7: StoreDtrAsErrorHoldOffTime
        /// </summary>
        DALI_C_DeviceType_7_StoreDtrAsErrorHoldOffTime = 229,

        /// <summary>
        /// Device Type 7: QueryFeatures
        /// </summary>
        DALI_C_DeviceType_7_QueryFeatures = 240,

        /// <summary>
        /// Device Type 7: QuerySwitchStatus
        /// </summary>
        DALI_C_DeviceType_7_QuerySwitchStatus = 241,

        /// <summary>
        /// Device Type 7: QueryUpSwitchOnThreshold
        /// </summary>
        DALI_C_DeviceType_7_QueryUpSwitchOnThreshold = 242,

        /// <summary>
        /// Device Type 7: QueryUpSwitchOffThreshold
        /// </summary>
        DALI_C_DeviceType_7_QueryUpSwitchOffThreshold = 243,

        /// <summary>
        /// Device Type 7: QueryDownSwitchOnThreshold
        /// </summary>
        DALI_C_DeviceType_7_QueryDownSwitchOnThreshold = 244,

        /// <summary>
        /// Device Type 7: QueryDownSwitchOffThreshold
        /// </summary>
        DALI_C_DeviceType_7_QueryDownSwitchOffThreshold = 245,

        /// <summary>
        /// Device Type 7: QueryErrorHoldOffTime
        /// </summary>
        DALI_C_DeviceType_7_QueryErrorHoldOffTime = 246,

        /// <summary>
        /// Device Type 7: QueryGearType
        /// </summary>
        DALI_C_DeviceType_7_QueryGearType = 247,

        /// <summary>
        /// Device Type 7: QueryReferenceRunning
        /// </summary>
        DALI_C_DeviceType_7_QueryReferenceRunning = 249,

        /// <summary>
        /// Device Type 7: QueryReferenceMeasurmentFailed
        /// </summary>
        DALI_C_DeviceType_7_QueryReferenceMeasurmentFailed = 250,

        /// <summary>
        /// Plain command numbers
        /// </summary>
        Cmd_0 = 0,
        /// <summary>
        /// Each Cmd_n has the same value as any named member that shares its number, so Cmd_0,
        /// DALI_C_Off and Cmd_0's other aliases are one value at run time. Enum.ToString and
        /// Enum.GetName on such a value may return any one of the aliased names. Two aliased
        /// members also cannot both appear as case labels in one switch, because the compiler
        /// rejects the duplicate case.
        /// </summary>
        Cmd_1 = 1,
        Cmd_2 = 2,
        Cmd_3 = 3,
        Cmd_4 = 4,
        Cmd_5 = 5,
        Cmd_6 = 6,
        Cmd_7 = 7,
        Cmd_8 = 8,
        Cmd_9 = 9,
        Cmd_10 = 10,
        Cmd_11 = 11,
        Cmd_12 = 12,
        Cmd_13 = 13,
        Cmd_14 = 14,
        Cmd_15 = 15,
        Cmd_16 = 16,
        Cmd_17 = 17,
        Cmd_18 = 18,
        Cmd_19 = 19,
        Cmd_20 = 20,
        Cmd_21 = 21,
        Cmd_22 = 22,
        Cmd_23 = 23,
        Cmd_24 = 24,
        Cmd_25 = 25,
        Cmd_26 = 26,
        Cmd_27 = 27,
        Cmd_28 = 28,
        Cmd_29 = 29,
        Cmd_30 = 30,
        Cmd_31 = 31,
        Cmd_32 = 32,
        Cmd_33 = 33,
        Cmd_34 = 34,
        Cmd_35 = 35,
        Cmd_36 = 36,
        Cmd_37 = 37,
        Cmd_38 = 38,
        Cmd_39 = 39,
        Cmd_40 = 40,
        Cmd_41 = 41,
        Cmd_42 = 42,
        Cmd_43 = 43,
        Cmd_44 = 44,
        Cmd_45 = 45,
        Cmd_46 = 46,
        Cmd_47 = 47,
        Cmd_48 = 48,
        Cmd_49 = 49,
        Cmd_50 = 50,
        Cmd_51 = 51,
        Cmd_52 = 52,
        Cmd_53 = 53,
        Cmd_54 = 54,
        Cmd_55 = 55,
        Cmd_56 = 56,
        Cmd_57 = 57,
        Cmd_58 = 58,
        Cmd_59 = 59,
        Cmd_60 = 60,
        Cmd_61 = 61,
        Cmd_62 = 62,
        Cmd_63 = 63,
        Cmd_64 = 64,
        Cmd_65 = 65,
        Cmd_66 = 66,
        Cmd_67 = 67,
        Cmd_68 = 68,
        Cmd_69 = 69,
        Cmd_70 = 70,
        Cmd_71 = 71,
        Cmd_72 = 72,
        Cmd_73 = 73,
        Cmd_74 = 74,
        Cmd_75 = 75,
        Cmd_76 = 76,
        Cmd_77 = 77,
        Cmd_78 = 78,
        Cmd_79 = 79,
        Cmd_80 = 80,
        Cmd_81 = 81,
        Cmd_82 = 82,
        Cmd_83 = 83,
        Cmd_84 = 84,
        Cmd_85 = 85,
        Cmd_86 = 86,
        Cmd_87 = 87,
        Cmd_88 = 88,
        Cmd_89 = 89,
        Cmd_90 = 90,
        Cmd_91 = 91,
        Cmd_92 = 92,
        Cmd_93 = 93,
        Cmd_94 = 94,
        Cmd_95 = 95,
        Cmd_96 = 96,
        Cmd_97 = 97,
        Cmd_98 = 98,
        Cmd_99 = 99,
        Cmd_100 = 100,
        Cmd_101 = 101,
        Cmd_102 = 102,
        Cmd_103 = 103,
        Cmd_104 = 104,
        Cmd_105 = 105,
        Cmd_106 = 106,
        Cmd_107 = 107,
        Cmd_108 = 108,
        Cmd_109 = 109,
        Cmd_110 = 110,
        Cmd_111 = 111,
        Cmd_112 = 112,
        Cmd_113 = 113,
        Cmd_114 = 114,
        Cmd_115 = 115,
        Cmd_116 = 116,
        Cmd_117 = 117,
        Cmd_118 = 118,
        Cmd_119 = 119,
        Cmd_120 = 120,
        Cmd_121 = 121,
        Cmd_122 = 122,
        Cmd_123 = 123,
        Cmd_124 = 124,
        Cmd_125 = 125,
        Cmd_126 = 126,
        Cmd_127 = 127,
        Cmd_128 = 128,
        Cmd_129 = 129,
        Cmd_130 = 130,
        Cmd_131 = 131,
        Cmd_132 = 132,
        Cmd_133 = 133,
        Cmd_134 = 134,
        Cmd_135 = 135,
        Cmd_136 = 136,
        Cmd_137 = 137,
        Cmd_138 = 138,
        Cmd_139 = 139,
        Cmd_140 = 140,
        Cmd_141 = 141,
        Cmd_142 = 142,
        Cmd_143 = 143,
        Cmd_144 = 144,
        Cmd_145 = 145,
        Cmd_146 = 146,
        Cmd_147 = 147,
        Cmd_148 = 148,
        Cmd_149 = 149,
        Cmd_150 = 150,
        Cmd_151 = 151,
        Cmd_152 = 152,
        Cmd_153 = 153,
        Cmd_154 = 154,
        Cmd_155 = 155,
        Cmd_156 = 156,
        Cmd_157 = 157,
        Cmd_158 = 158,
        Cmd_159 = 159,
        Cmd_160 = 160,
        Cmd_161 = 161,
        Cmd_162 = 162,
        Cmd_163 = 163,
        Cmd_164 = 164,
        Cmd_165 = 165,
        Cmd_166 = 166,
        Cmd_167 = 167,
        Cmd_168 = 168,
        Cmd_169 = 169,
        Cmd_170 = 170,
        Cmd_171 = 171,
        Cmd_172 = 172,
        Cmd_173 = 173,
        Cmd_174 = 174,
        Cmd_175 = 175,
        Cmd_176 = 176,
        Cmd_177 = 177,
        Cmd_178 = 178,
        Cmd_179 = 179,
        Cmd_180 = 180,
        Cmd_181 = 181,
        Cmd_182 = 182,
        Cmd_183 = 183,
        Cmd_184 = 184,
        Cmd_185 = 185,
        Cmd_186 = 186,
        Cmd_187 = 187,
        Cmd_188 = 188,
        Cmd_189 = 189,
        Cmd_190 = 190,
        Cmd_191 = 191,
        Cmd_192 = 192,
        Cmd_193 = 193,
        Cmd_194 = 194,
        Cmd_195 = 195,
        Cmd_196 = 196,
        Cmd_197 = 197,
        Cmd_198 = 198,
        Cmd_199 = 199,
        Cmd_200 = 200,
        Cmd_201 = 201,
        Cmd_202 = 202,
        Cmd_203 = 203,
        Cmd_204 = 204,
        Cmd_205 = 205,
        Cmd_206 = 206,
        /// <summary>
        /// Values 207 and 208 have no member here. Casting either number to TypeCmdNr gives an
        /// unnamed value, and Enum.IsDefined returns false for it.
        /// </summary>
        Cmd_209 = 209,
        Cmd_210 = 210,
        Cmd_211 = 211,
        Cmd_212 = 212,
        Cmd_213 = 213,
        Cmd_214 = 214,
        Cmd_215 = 215,
        Cmd_216 = 216,
        Cmd_217 = 217,
        Cmd_218 = 218,
        Cmd_219 = 219,
        Cmd_220 = 220,
        Cmd_221 = 221,
        Cmd_222 = 222,
        Cmd_223 = 223,
        /// <summary>
        /// From 224 upward, one number is shared by several device-type members. For example, 224
        /// equals DALI_C_DeviceType_1_Rest, DALI_C_DeviceType_2_ResetStoredHidFailure and the
        /// ReferenceSystemPower members of types 3, 4, 6 and 7. The enum value alone cannot tell
        /// which device type is meant.
        /// </summary>
        Cmd_224 = 224,
        Cmd_225 = 225,
        Cmd_226 = 226,
        Cmd_227 = 227,
        Cmd_228 = 228,
        Cmd_229 = 229,
        Cmd_230 = 230,
        Cmd_231 = 231,
        Cmd_232 = 232,
        Cmd_233 = 233,
        Cmd_234 = 234,
        Cmd_235 = 235,
        Cmd_236 = 236,
        Cmd_237 = 237,
        Cmd_238 = 238,
        Cmd_239 = 239,
        /// <summary>
        /// 240 through 254 are also shared across several device-type members. For example, 250
        /// equals DALI_C_DeviceType_1_QueryEmergencyMode, DALI_C_DeviceType_2_QueryHidFeatures and
        /// the QueryReferenceMeasurmentFailed members.
        /// </summary>
        Cmd_240 = 240,
        Cmd_241 = 241,
        Cmd_242 = 242,
        Cmd_243 = 243,
        Cmd_244 = 244,
        Cmd_245 = 245,
        Cmd_246 = 246,
        Cmd_247 = 247,
        Cmd_248 = 248,
        Cmd_249 = 249,
        Cmd_250 = 250,
        Cmd_251 = 251,
        Cmd_252 = 252,
        Cmd_253 = 253,
        Cmd_254 = 254,
        /// <summary>
        /// 255 equals DALI_C_QueryExtendedVersionNumber. This is the highest value in this block
        /// that also names a single-number member below 256.
        /// </summary>
        Cmd_255 = 255,
        /// <summary>
        /// From 256 the numbers leave the one-byte range 0 to 255. 256 equals DALI_C_Terminate, and
        /// 257 to 275 alias the DALI_C_ members with those values.
        /// </summary>
        Cmd_256 = 256,
        Cmd_257 = 257,
        Cmd_258 = 258,
        Cmd_259 = 259,
        Cmd_260 = 260,
        Cmd_261 = 261,
        Cmd_262 = 262,
        Cmd_263 = 263,
        Cmd_264 = 264,
        Cmd_265 = 265,
        Cmd_266 = 266,
        Cmd_267 = 267,
        Cmd_268 = 268,
        Cmd_269 = 269,
        Cmd_270 = 270,
        Cmd_271 = 271,
        /// <summary>
        /// 272 is shared by all seven DALI_C_EnableDeviceType members, so a value of 272 does not
        /// carry which device type was enabled.
        /// </summary>
        Cmd_272 = 272,
        Cmd_273 = 273,
        Cmd_274 = 274,
        /// <summary>
        /// 275 is the last plain number. The gap up to 279 is used by Cmd_258_Address,
        /// Cmd_258_UnAddress and Cmd_258_Invalid (276 to 278) before Nothing (279).
        /// </summary>
        Cmd_275 = 275,

        /// <summary>
        /// Coupler Signal
        /// </summary>
        Cmd_C10012 = 10012,
        /// <summary>
        /// The value of each Cmd_C member equals the digits in its name. For example, Cmd_C10032 =
        /// 10032. All of these lie above 10000, so none can collide with the plain range 0 to 328.
        /// </summary>
        Cmd_C10013 = 10013,
        Cmd_C10032 = 10032,
        Cmd_C10033 = 10033,
        Cmd_C10039 = 10039,
        Cmd_C10040 = 10040,
        Cmd_C10041 = 10041,
        Cmd_C10042 = 10042,
        Cmd_C10128 = 10128,
        Cmd_C10129 = 10129,
        Cmd_C10144 = 10144,
        Cmd_C10145 = 10145,
        Cmd_C10146 = 10146,
        Cmd_C10147 = 10147,
        Cmd_C10148 = 10148,
        Cmd_C10149 = 10149,
        Cmd_C10150 = 10150,
        Cmd_C10151 = 10151,
        Cmd_C10152 = 10152,
        Cmd_C10153 = 10153,
        Cmd_C10154 = 10154,
        Cmd_C10155 = 10155,
        Cmd_C10156 = 10156,
        Cmd_C10157 = 10157,
        Cmd_C10158 = 10158,
        Cmd_C10159 = 10159,
        Cmd_C10160 = 10160,
        Cmd_C10161 = 10161,
        Cmd_C10162 = 10162,
        Cmd_C10194 = 10194,
        Cmd_C10195 = 10195,
        Cmd_C10196 = 10196,
        Cmd_C10197 = 10197,
        /// <summary>
        /// The Cmd_C10256 to Cmd_C10275 members follow the same rule: name digits equal the value.
        /// </summary>
        Cmd_C10256 = 10256,
        Cmd_C10257 = 10257,
        Cmd_C10258 = 10258,
        Cmd_C10259 = 10259,
        Cmd_C10260 = 10260,
        /// <summary>
        /// Cmd_258_All is an alias of 258, the same value as DALI_C_Initialise, Cmd_258 and
        /// DALI_C_Initialise's other aliases. It cannot be told apart from them at run time.
        /// </summary>
        Cmd_258_All = 258,
        /// <summary>
        /// Cmd_258_Address, Cmd_258_UnAddress and Cmd_258_Invalid use 276, 277 and 278. These are
        /// the free numbers between Cmd_275 and Nothing (279), so they do not alias any other
        /// member.
        /// </summary>
        Cmd_258_Address = 276,
        Cmd_258_UnAddress = 277,
        Cmd_258_Invalid = 278,
        Cmd_C10261 = 10261,
        Cmd_C10264 = 10264,
        Cmd_C10265 = 10265,
        Cmd_C10266 = 10266,
        Cmd_C10267 = 10267,
        Cmd_C10268 = 10268,
        Cmd_C10269 = 10269,
        Cmd_C10270 = 10270,
        Cmd_C10273 = 10273,
        Cmd_C10274 = 10274,
        Cmd_C10275 = 10275,
        /// <summary>
        /// The Cmd_C11001 to Cmd_C11017 members run consecutively, and each value again matches its
        /// name digits.
        /// </summary>
        Cmd_C11001 = 11001,
        Cmd_C11002 = 11002,
        Cmd_C11003 = 11003,
        Cmd_C11004 = 11004,
        Cmd_C11005 = 11005,
        Cmd_C11006 = 11006,
        Cmd_C11007 = 11007,
        Cmd_C11008 = 11008,
        Cmd_C11009 = 11009,
        Cmd_C11010 = 11010,
        Cmd_C11011 = 11011,
        Cmd_C11012 = 11012,
        Cmd_C11013 = 11013,
        Cmd_C11014 = 11014,
        Cmd_C11015 = 11015,
        Cmd_C11016 = 11016,
        Cmd_C11017 = 11017,
        /// <summary>
        /// Cmd_CdSignal takes 11018, the next number after Cmd_C11017. Its name has no digits, so a
        /// new member added after Cmd_C11017 must skip 11018 or it becomes an alias of
        /// Cmd_CdSignal.
        /// </summary>
        Cmd_CdSignal = 11018,
        /// <summary>
        /// For Cmd_Cd members, the value is 20000 plus the four digits in the name. For example,
        /// Cmd_Cd0032 = 20032 and Cmd_Cd1001 = 21001.
        /// </summary>
        Cmd_Cd0000 = 20000,
        Cmd_Cd0032 = 20032,
        Cmd_Cd0033 = 20033,
        Cmd_Cd0041 = 20041,
        Cmd_Cd0042 = 20042,
        Cmd_Cd0128 = 20128,
        Cmd_Cd0129 = 20129,
        Cmd_Cd0144 = 20144,
        Cmd_Cd0145 = 20145,
        Cmd_Cd0148 = 20148,
        Cmd_Cd0149 = 20149,
        Cmd_Cd0150 = 20150,
        Cmd_Cd0151 = 20151,
        Cmd_Cd0152 = 20152,
        Cmd_Cd0154 = 20154,
        Cmd_Cd0156 = 20156,
        Cmd_Cd0157 = 20157,
        Cmd_Cd0160 = 20160,
        Cmd_Cd0162 = 20162,
        Cmd_Cd0194 = 20194,
        Cmd_Cd0195 = 20195,
        Cmd_Cd0196 = 20196,
        Cmd_Cd0197 = 20197,
        Cmd_Cd1001 = 21001,
        Cmd_Cd1002 = 21002,
        Cmd_Cd1003 = 21003,
        Cmd_Cd1004 = 21004,
        Cmd_Cd1005 = 21005,
        Cmd_Cd1007 = 21007,
        Cmd_Cd1008 = 21008,
        Cmd_Cd1009 = 21009,
        Cmd_Cd1010 = 21010,
        Cmd_Cd1012 = 21012,
        Cmd_Cd1013 = 21013,
        Cmd_Cd1014 = 21014,
        Cmd_Cd1015 = 21015,
        Cmd_Cd1016 = 21016,
        Cmd_Cd1017 = 21017,
        Cmd_Cd1018 = 21018,
        Cmd_Cd1019 = 21019,
        Cmd_Cd1020 = 21020,
        Cmd_Cd1021 = 21021,
        Cmd_Cd1022 = 21022,
        Cmd_Cd1023 = 21023,
        Cmd_Cd1032 = 21032,
        Cmd_Cd1033 = 21033,
        Cmd_Cd1036 = 21036,
        Cmd_Cd1037 = 21037,
        Cmd_Cd1038 = 21038,
        Cmd_Cd1039 = 21039,
        Cmd_Cd1040 = 21040,
        Cmd_Cd1041 = 21041,
        Cmd_Cd1042 = 21042,
        Cmd_Cd1043 = 21043,
        Cmd_Cd1044 = 21044,
        Cmd_Cd1045 = 21045,
        Cmd_Cd1046 = 21046,
        Cmd_Cd1048 = 21048,
        Cmd_Cd1049 = 21049,
        Cmd_Cd1050 = 21050,
        Cmd_Cd1051 = 21051,
        Cmd_Cd1052 = 21052,
        Cmd_Cd1053 = 21053,
        Cmd_Cd1054 = 21054,
        Cmd_Cd1055 = 21055,
        Cmd_Cd1056 = 21056,
        Cmd_Cd1057 = 21057,
        Cmd_Cd1064 = 21064,
        Cmd_Cd1065 = 21065,
        Cmd_Cd1066 = 21066,
        /// <summary>
        /// Cmd_CdS members do not follow the name-plus-20000 rule. They are numbered consecutively
        /// from 21067, right after Cmd_Cd1066. For example, Cmd_CdS0 = 21067 and Cmd_CdS32 = 21081.
        /// </summary>
        Cmd_CdS0 = 21067,
        Cmd_CdS1 = 21068,
        Cmd_CdS2 = 21069,
        Cmd_CdS3 = 21070,
        Cmd_CdS4 = 21071,
        Cmd_CdS5 = 21072,
        Cmd_CdS6 = 21073,
        Cmd_CdS7 = 21074,
        Cmd_CdS8 = 21075,
        Cmd_CdS9 = 21076,
        Cmd_CdS10 = 21077,
        Cmd_CdS11 = 21078,
        Cmd_CdS12 = 21079,
        Cmd_CdS13 = 21080,
        /// <summary>
        /// Only the suffix jumps here (13 to 32); the values stay consecutive, since Cmd_CdS13 =
        /// 21080 and Cmd_CdS32 = 21081.
        /// </summary>
        Cmd_CdS32 = 21081,
        Cmd_CdS33 = 21082,
        Cmd_CdS48 = 21083,
        Cmd_CdS49 = 21084,
        Cmd_CdS50 = 21085,
        /// <summary>
        /// Cmd_CdS256 = 21086, not 20256. Adding 20000 to the name digits gives the wrong member
        /// for this group.
        /// </summary>
        Cmd_CdS256 = 21086,
        Cmd_CdS257 = 21087,
        Cmd_CdS258 = 21088,
        Cmd_CdS259 = 21089,
        /// <summary>
        /// Cmd_CdS260 = 21090 is the highest value in the enum. A new Cmd_Cd member whose name
        /// digits give 21067 to 21090 would alias one of the Cmd_CdS members.
        /// </summary>
        Cmd_CdS260 = 21090,

        /// <summary>
        /// Arc Power Command
        /// </summary>
        CmdO_1 = 290,
        /// <summary>
        /// CmdO_ values are consecutive from 290, right after CmdO_Init_M (289). The name suffix is
        /// not the value: CmdO_1 = 290 and CmdO_16 = 305.
        /// </summary>
        CmdO_2 = 291,
        CmdO_3 = 292,
        CmdO_4 = 293,
        CmdO_5 = 294,
        CmdO_6 = 295,
        CmdO_7 = 296,
        CmdO_8 = 297,
        CmdO_9 = 298,
        CmdO_10 = 299,
        CmdO_11 = 300,
        CmdO_12 = 301,
        CmdO_13 = 302,
        CmdO_14 = 303,
        CmdO_15 = 304,
        CmdO_16 = 305,
        /// <summary>
        /// The suffix jumps from 16 to 256, but the value simply continues. So CmdO_256 = 306, not
        /// 256, and it does not alias DALI_C_Terminate.
        /// </summary>
        CmdO_256 = 306,
        CmdO_257 = 307,
        CmdO_258 = 308,
        CmdO_259 = 309,
        CmdO_260 = 310,
        CmdO_261 = 311,
        CmdO_262 = 312,
        CmdO_263 = 313,
        CmdO_264 = 314,
        /// <summary>
        /// CmdO_1000 = 315. The number in the name cannot be turned back into the value by any
        /// fixed offset.
        /// </summary>
        CmdO_1000 = 315,
        CmdO_1001 = 316,
        CmdO_1002 = 317,
        CmdO_1003 = 318,
        CmdO_1004 = 319,
        CmdO_1005 = 320,
        CmdO_1006 = 321,
        CmdO_1007 = 322,
        CmdO_1008 = 323,
        /// <summary>
        /// Suffixes skip here (1008 to 1016 to 1032), but values stay consecutive: CmdO_1016 = 324
        /// and CmdO_1032 = 325.
        /// </summary>
        CmdO_1016 = 324,
        CmdO_1032 = 325,
        CmdO_1256 = 326,
        CmdO_1257 = 327,
        /// <summary>
        /// CmdO_1258 = 328 is the highest value below 10000. A new member with a number from 329 to
        /// 10011 would not alias any existing member.
        /// </summary>
        CmdO_1258 = 328,
    }
}
