/*
 * Nested data classes pair device metadata (GTIN, description, type name, firmware and hardware
 * major numbers) with a dictionary of named parameters, each holding its current value, default,
 * limits and type; creating an ExtendedECGDetails fills in both parts so neither starts null.
 */
using System;

namespace ConfigurationAPI
{
    public class Common
    {

        #region GRPC Serializable Types

        public class DLLECGMetadata
        {
            public ulong GTIN { get; set; }
            public string DeviceDescription { get; set; }
            public string DeviceTypeName { get; set; }
            public byte FW_Major { get; set; }
            public byte HW_Major { get; set; }
        }

        public class ExtendedECGDetails
        {
            public ExtendedECGDetails()
            { DLLECGMetadata = new DLLECGMetadata();
                ProgrammableParameters = new System.Collections.Generic.Dictionary<string, PropertyValues>();
            }
            public DLLECGMetadata DLLECGMetadata { get; set; }
            //This sets and returns the parameters
            public System.Collections.Generic.Dictionary<string, PropertyValues> ProgrammableParameters { get; set; }
        }
        #endregion

        public class PropertyValues
        {
            /// <summary>
            /// The values are stored as plain objects, and nothing here compares them with each
            /// other or with dataType.
            /// </summary>
            public PropertyValues(object defaultValue, object minValue, object maxValue, Type dataType)
            {
                DefaultValue = defaultValue;
                // The current value starts equal to the default, and only SetValue can be
                // reassigned from outside later.
                SetValue = defaultValue;
                MinValue = minValue;
                MaxValue = maxValue;
                DataType = dataType;
            }

            public object SetValue { get; set; }
            public object DefaultValue { get; private set; }
            public object MinValue { get; private set; }
            public object MaxValue { get; private set; }
            public Type DataType { get; private set; }
        }
    }
}
