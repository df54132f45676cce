/*
 * Turns a reader-type byte into the matching FEIGUnit subclass, so callers can hold any reader as
 * a FEIGUnit and get its model-specific configuration through the overrides. Both overloads test
 * the byte against the same reader types in the same order and differ only in whether a port
 * number is passed to the constructor. A byte that matches none of the known types still yields a
 * plain FEIGUnit. If anything throws, the exception message is logged and the method returns null.
 */
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tools.Logging;

using System;

namespace Syrovio.Tuner4TRONIC.Communication
{
    /// <summary>
    /// To return the right sub class of FEIUnit based on the type
    /// </summary>
    public static class FEIGUnitFactory
    {
        /// <summary>
        /// Method to return the correct subclass based on the type
        /// </summary>
        /// <param name="feigReaderType">NFC Reader type</param>
        /// <returns>FeigUnit object (based on its subclasses)</returns>
        public static FEIGUnit GetSpecificFEIGUnit(Byte feigReaderType, uint deviceID)
        {
            // Stays null if a conversion or constructor throws, so callers must check for null
            // rather than catch an exception.
            FEIGUnit feigUnitObject = null;

            try
            {
                // PRH101 and PRH101K share one class, so a PRH101K reader built here reports the
                // PRH101 value as its NFCReaderType.
                if (feigReaderType == Convert.ToByte(ApplicationConstants.FEIGReatderTypes.PRH101)
                    || feigReaderType == Convert.ToByte(ApplicationConstants.FEIGReatderTypes.PRH101K))
                {
                    feigUnitObject = new FEIGUnitPRH101(deviceID);
                }
                else if (feigReaderType == Convert.ToByte(ApplicationConstants.FEIGReatderTypes.CPR30))
                {
                    feigUnitObject = new FEIGUnitCPR30(deviceID);
                }
                else if (feigReaderType == Convert.ToByte(ApplicationConstants.FEIGReatderTypes.MR102))
                {
                    feigUnitObject = new FEIGUnitMR102(deviceID);
                }
                else if (feigReaderType == Convert.ToByte(ApplicationConstants.FEIGReatderTypes.LR1002))
                {
                    feigUnitObject = new FEIGUnitLR1002(deviceID);
                }
                else
                {
                    // Any unrecognised type byte, for example one read from an unknown reader,
                    // falls back to the base class instead of failing.
                    feigUnitObject = new FEIGUnit(deviceID);
                }
            }
            catch (Exception exceptionObject)
            {
                // Only the message is written, as an Application error; execution then falls
                // through to return null.
                LogBook.Add(LogCategory.Application, LogType.Error, "GetSpecificFEIGUnit - " + exceptionObject.Message);
            }

            return feigUnitObject;
        }

        /// <summary>
        /// Method to return the correct subclass based on the type
        /// </summary>
        /// <param name="feigReaderType">NFC Reader type</param>
        /// <returns>FeigUnit object (based on its subclasses)</returns>
        public static FEIGUnit GetSpecificFEIGUnit(Byte feigReaderType, uint deviceID, int portNumber)
        {
            // Same null-on-failure rule as the overload without a port.
            FEIGUnit feigUnitObject = null;

            try
            {
                // Same branch order as the first overload, with portNumber also passed to each
                // constructor.
                if (feigReaderType == Convert.ToByte(ApplicationConstants.FEIGReatderTypes.PRH101)
                    || feigReaderType == Convert.ToByte(ApplicationConstants.FEIGReatderTypes.PRH101K))
                {
                    feigUnitObject = new FEIGUnitPRH101(deviceID, portNumber);
                }
                else if (feigReaderType == Convert.ToByte(ApplicationConstants.FEIGReatderTypes.CPR30))
                {
                    feigUnitObject = new FEIGUnitCPR30(deviceID, portNumber);
                }
                else if (feigReaderType == Convert.ToByte(ApplicationConstants.FEIGReatderTypes.MR102))
                {
                    feigUnitObject = new FEIGUnitMR102(deviceID, portNumber);
                }
                else if (feigReaderType == Convert.ToByte(ApplicationConstants.FEIGReatderTypes.LR1002))
                {
                    feigUnitObject = new FEIGUnitLR1002(deviceID, portNumber);
                }
                else
                {
                    // Unknown types again fall back to the base class, now bound to the given
                    // port.
                    feigUnitObject = new FEIGUnit(deviceID, portNumber);
                }
            }
            catch (Exception exceptionObject)
            {
                LogBook.Add(LogCategory.Application, LogType.Error, "GetSpecificFEIGUnit - " + exceptionObject.Message);
            }

            return feigUnitObject;
        }
    }
}
