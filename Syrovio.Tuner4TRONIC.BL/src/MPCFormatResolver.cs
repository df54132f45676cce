  using Syrovio.Tools.Logging;
  using Syrovio.Tuner4TRONIC.DataModel;
  using Syrovio.Tuner4TRONIC.DataModel.Helper;
  using System;
  using System.Collections.Generic;
  using System.Globalization;
  using System.Linq;

  namespace Syrovio.Tuner4TRONIC.BL
  {
    public static class MPCFormatResolver
    {
      /// <summary>
      ///   The probe to MPC64 converter calls this function for translation of Enum values. 
      ///   The return object shall be filled to the Enum Properties found in DeviceParameters.
      ///   The UI Layer shall use the DataContent for display.
      /// </summary>
      /// <param name="mpcEnum">MPCEnum parameter</param>
      /// <returns>EnumResult in case the translation was successful.</returns>
      public static MPCFormatResolver.EnumResult ResolveEnum(MPCEnum mpcEnum)
      {
        if (mpcEnum == null)
        {
          return null;
        }

        var result = new EnumResult();
        // Labels are split on commas and numbered in order from Start. Example: Start 1 and
        // "Low,High" give 1=Low, 2=High. Value must not be null, and labels cannot contain commas.
        List<string> valueString = mpcEnum.Value.Split(',').ToList();
        var index = mpcEnum.Start;
        var dataContext = new List<KeyValuePair<int, string>>();
        valueString.ForEach(item =>
        {
          dataContext.Add(new KeyValuePair<int, string>(index, item));
          ++index;
        });

        result.DataContext = dataContext;
        // Throws if SetValue is not a whole number. There is no catch here, unlike the resolvers
        // below.
        result.SetValue = Convert.ToInt32(mpcEnum.SetValue);
        result.DefaultValue = mpcEnum.Default;
        return result;
      }

      /// <summary>Resolves the exponent.</summary>
      /// <param name="expValues">The exp values.</param>
      /// <param name="subdevicePgmName">Name of the subdevice PGM.</param>
      /// <param name="propertyPgmName">Name of the property PGM.</param>
      /// <returns></returns>
      public static ExponentResult ResolveExponent(MPCExpValues expValues, string subdevicePgmName, string propertyPgmName)
      {
        ExponentResult result;
        try
        {
          result = new ExponentResult();
          // A null expValues gives an empty result with a null DataContext, not null. Any
          // conversion failure returns null instead.
          if (expValues != null)
          {
            result.SetValue = Convert.ToInt16(expValues.SetValue);
            result.DefaultValue = Convert.ToInt16(expValues.Default);
            var indices = expValues.StartIndex;
            result.DataContext = new List<KeyValuePair<int, string>>();
            foreach (var value in expValues.ExpValue)
            {
              // Keys run on from StartIndex in list order. Values are written with the invariant
              // culture so the decimal separator does not depend on the UI culture.
              result.DataContext.Add(new KeyValuePair<int, string>(indices, value.Value.ToString(CultureInfo.InvariantCulture)));
              indices++;
            }
          }
        }
        catch
        {
          result = null;
        }

        return result;
      }

      /// <summary>Resolves the enum values.</summary>
      /// <param name="enumValues">The enum values.</param>
      /// <param name="subdevicePgmName">Name of the subdevice PGM.</param>
      /// <param name="propertyPgmName">Name of the property PGM.</param>
      /// <returns></returns>
      public static EnumValuesResult ResolveEnumValues(MPCEnumValues enumValues, string subdevicePgmName, string propertyPgmName)
      {
        EnumValuesResult result;
        try
        {
          result = new EnumValuesResult();
          // A null enumValues gives an empty result with a null DataContext. Keys come from each
          // entry's own Value, so they need not be contiguous.
          if (enumValues != null)
          {
            result.SetValue = Convert.ToInt16(enumValues.SetValue);
            result.DefaultValue = Convert.ToInt16(enumValues.Default);
            result.DataContext = new List<KeyValuePair<int, string>>();
            foreach (var value in enumValues.EnumValue)
            {
              result.DataContext.Add(new KeyValuePair<int, string>(value.Value, value.Label));
            }
          }
        }
        catch
        {
          result = null;
        }

        return result;
      }

      /// <summary>
      ///   The probe to MPC64 converter calls this function for translation of Boolean values.
      ///   The Boolean value format in MPC64 is Integer. One is mapped to True while all other values will be resolved to False.
      /// </summary>
      /// <param name="mpcValue">Probe value</param>
      /// <returns>Boolean in case the translation was successful.</returns>
      public static bool ResolvePropertyToBool(string mpcValue)
      {
        // Only a parsed 1 is true. Other numbers and null (ToInt16 gives 0) are false, and a
        // non-numeric string throws.
        return Convert.ToInt16(mpcValue) == 1;
      }

      /// <summary>
      ///   The probe to MPC64 converter calls this function for translation of Integer values.
      ///   The translation is done independent of the expected Integer type. 
      /// </summary>
      /// <param name="mpcScale"></param>
      /// <returns>ScaleResult object in case the translation was successful.</returns>
      public static ScaleResult<T> ResolveScale<T>(MPCScale mpcScale)
      {
        // No null or range handling: a value that does not fit T, or null for a value-type T,
        // throws to the caller.
        return new ScaleResult<T>
        {
          SetValue = (T)Convert.ChangeType(mpcScale.SetValue, typeof(T)),
          Max = (T)Convert.ChangeType(mpcScale.Max, typeof(T)),
          Min = (T)Convert.ChangeType(mpcScale.Min, typeof(T)),
          Default = (T)Convert.ChangeType(mpcScale.Default, typeof(T))
        };
      }
      
      /// <summary>
      ///   The probe to MPC64 converter calls this function for translation of a String value.
      /// </summary>
      /// <param name="mpcHexBytes"></param>
      /// <returns></returns>
      public static StringResult<T> ResolveString<T>(MPCHexBytes mpcHexBytes)
      {
        return new StringResult<T>
        {
          SetValue = (T)Convert.ChangeType(mpcHexBytes.SetValue, typeof(T)),
          Length = (T)Convert.ChangeType(mpcHexBytes.Length, typeof(T)),
          Default = (T)Convert.ChangeType(mpcHexBytes.Default, typeof(T))
        };
      }
      /// <summary> 
      /// Resolves Mpc64Scale to PropertyBase with respect to multiplier and offset. 
      /// The default value and the value are converted toMpc64Format (calculated value = multiplier * propvalue + offset).
      /// </summary>
      /// <param name="mpcScale">The MPC scale.</param>
      /// <param name="subdevicePgmName">Name of the subdevice PGM.</param>
      /// <param name="propertyPgmName">Name of the property PGM.</param>
      /// <returns></returns>
      public static PropertyBase<T> ResolveScale<T>(MPCScale mpcScale, string subdevicePgmName, string propertyPgmName)
      {
        var multiplier = 1.0M;
        var valueOfMpc64Property = 0M;
        var defaultValueOfMpc64Property = 0M;
        var offsetOfMpc64Property = 0M;
        var exponent = 0M;

        var propertyBase = new PropertyBase<T>(subdevicePgmName, propertyPgmName);

        // Optional fields are only set when present, so absent ones keep the PropertyBase
        // defaults.
        if (mpcScale.Max != null)
          propertyBase.MaxValue = (T)Convert.ChangeType(mpcScale.Max, typeof(T));

        if (mpcScale.Off != null)
        {
          propertyBase.Off = (T)Convert.ChangeType(mpcScale.Off, typeof(T));
          // The flag records that the device declared an Off value, separate from its numeric
          // content.
          propertyBase.IsOffSupported = true;
        }

        if (mpcScale.Min != null)
          propertyBase.MinValue = (T)Convert.ChangeType(mpcScale.Min, typeof(T));
        propertyBase.Offset = (T)Convert.ChangeType(mpcScale.Offset, typeof(T));
        propertyBase.Exponent = (T)Convert.ChangeType(mpcScale.Exponent, typeof(T));
        // The multiplier is always decimal so the scaling below stays in decimal arithmetic
        // whatever T is.
        propertyBase.Multiplier = (decimal)Convert.ChangeType(mpcScale.Multiplier, typeof(decimal));

        if (mpcScale.Default != null)
          propertyBase.DefaultValue = (T)Convert.ChangeType(mpcScale.Default, typeof(T));

        if (mpcScale.Initial != null)
        {
          propertyBase.Initial = (T)Convert.ChangeType(mpcScale.Initial, typeof(T));
          propertyBase.IsInitialValueSupported = true;
        }

        if (mpcScale.SetValue != null)
          propertyBase.Value = (T)Convert.ChangeType(mpcScale.SetValue, typeof(T));
        try
        {
          // Offset and Exponent were set without a null check above. For a value type T they are
          // never null, and a null source becomes default(T).
          if (propertyBase.Offset != null)
            offsetOfMpc64Property = Convert.ToDecimal(propertyBase.Offset);
          if (propertyBase.Exponent != null)
            exponent = Convert.ToDecimal(propertyBase.Exponent);

          multiplier = propertyBase.Multiplier;

          // The raw mpcScale.Default is read again instead of the converted DefaultValue, so a T
          // that loses precision (e.g. int) does not round before scaling. Example: Default 5,
          // offset 2, multiplier 1.5 gives 9.5.
          if (propertyBase.DefaultValue != null)
          {
            defaultValueOfMpc64Property = Convert.ToDecimal(mpcScale.Default);
            var mpc64DefaultValue = offsetOfMpc64Property + (defaultValueOfMpc64Property * multiplier);
            propertyBase.DefaultValue = (T)Convert.ChangeType(mpc64DefaultValue, typeof(T));
          }

          if (propertyBase.Value != null)
          {
            valueOfMpc64Property = Convert.ToDecimal(mpcScale.SetValue);
            var valueOfMpc64 = offsetOfMpc64Property + (valueOfMpc64Property * multiplier);
            propertyBase.Value = (T)Convert.ChangeType(valueOfMpc64, typeof(T));
          }
        }
        catch (Exception ex)
        {
          LogBook.Add(LogType.E, ex);
        }
        return propertyBase;
      }
      /// <summary> 
      ///   The probe to MPC64 converter calls this function for translation of Integer values.
      ///   The translation is done independent of the expected Integer type. 
      /// </summary>
      /// <param name="mpcScale">The MPC scale.</param>
      /// <param name="subdevicePgmName">Name of the subdevice PGM.</param>
      /// <param name="propertyPgmName">Name of the property PGM.</param>
      /// <returns>
      ///   PropertyBase object in case the translation was successful.
      /// </returns>
      public static PropertyBase<T> ResolveScaleWithMultiplier<T>(MPCScale mpcScale, string subdevicePgmName, string propertyPgmName)
      {
        var multiplier = 1.0M;
        var valueOfMpc64Property = 0M;
        var defaultValueOfMpc64Property = 0M;
        var offsetOfMpc64Property = 0M;
        var maxValueOfMpc64Property = 0M;
        var minValueOfMpc64Property = 0M;
        var initialValueOfMpc64Property = 0M;

        // Applies offset and multiplier to Default and Value, so those two arrive already scaled.
        // The method below only rescales Max, Min and Initial, and puts Default or Value back to
        // the raw number where it equals Off.
        PropertyBase<T> propertyBase = ResolveScale<T>(mpcScale, subdevicePgmName, propertyPgmName);
        multiplier = propertyBase.Multiplier;
        if (propertyBase.Offset != null)
          offsetOfMpc64Property = Convert.ToDecimal(propertyBase.Offset);

        try
        {
          if (propertyBase.DefaultValue != null)
          {
            defaultValueOfMpc64Property = Convert.ToDecimal(mpcScale.Default);

            // Change Off Value for properties that has Default value as Off
            if (mpcScale.Off != null ? mpcScale.Default == mpcScale.Off : false)
            {
              // Undoes the scaling ResolveScale applied, so a Default that means Off keeps the raw
              // Off number. Example: Off 255, offset 10 and multiplier 0.5 would otherwise show
              // 137.5.
              propertyBase.DefaultValue = (T)Convert.ChangeType(defaultValueOfMpc64Property, typeof(T));
            }
          }

          if (propertyBase.Value != null)
          {
            valueOfMpc64Property = Convert.ToDecimal(mpcScale.SetValue);

            // Change Off Value for properties that has SetValue as Off
            if (mpcScale.Off != null ? mpcScale.SetValue == mpcScale.Off : false)
            {
              // Same as for Default: a set value equal to Off is shown raw instead of as offset +
              // value * multiplier.
              propertyBase.Value = (T)Convert.ChangeType(valueOfMpc64Property, typeof(T));
            }
          }

          if (propertyBase.MaxValue != null)
          {
            maxValueOfMpc64Property = Convert.ToDecimal(mpcScale.Max);
            // Example: Max 254 with offset 0 and multiplier 0.1 gives 25.4. If T is integral,
            // Convert.ChangeType rounds that to 25.
            var valueOfMpc64 = offsetOfMpc64Property + (maxValueOfMpc64Property * multiplier);
            propertyBase.MaxValue = (T)Convert.ChangeType(valueOfMpc64, typeof(T));

          }

          if (propertyBase.MinValue != null)
          {
            minValueOfMpc64Property = Convert.ToDecimal(mpcScale.Min);
            var valueOfMpc64 = offsetOfMpc64Property + (minValueOfMpc64Property * multiplier);
            propertyBase.MinValue = (T)Convert.ChangeType(valueOfMpc64, typeof(T));
          }

          // Initial is only set when mpcScale.Initial was non-null, so Initial is only rescaled
          // when the source supplied it.
          if (propertyBase.Initial != null)
          {
            initialValueOfMpc64Property = Convert.ToDecimal(mpcScale.Initial);
            var mpc64InitialValue = offsetOfMpc64Property + (initialValueOfMpc64Property * multiplier);
            propertyBase.Initial = (T)Convert.ChangeType(mpc64InitialValue, typeof(T));
          }
        }
        catch (Exception ex)
        {
          LogBook.Add(LogType.E, ex);
        }
        return propertyBase;
      }

      public static PropertyBase<T> ResolveString<T>(MPCHexBytes mpcHexBytes, string subdevicePgmName, string propertyPgmName)
      {

        // Unlike the scale resolvers, no offset or multiplier is applied. Values are copied
        // through as given.
        var probePropertyBase = new PropertyBase<T>(subdevicePgmName, propertyPgmName);

        if (mpcHexBytes.Off != null)
        {
          probePropertyBase.Off = (T)Convert.ChangeType(mpcHexBytes.Off, typeof(T));
          probePropertyBase.IsOffSupported = true;
        }

        if (mpcHexBytes.Length != null)
        {
          // Length is always an int, whatever T is, and the flag tells callers it was supplied.
          probePropertyBase.Length = (int)Convert.ChangeType(mpcHexBytes.Length, typeof(int));
          probePropertyBase.IsLengthSupported = true;
        }

        if (mpcHexBytes.Default != null)
          probePropertyBase.DefaultValue = (T)Convert.ChangeType(mpcHexBytes.Default, typeof(T));

        if (mpcHexBytes.Initial != null)
        {
          probePropertyBase.Initial = (T)Convert.ChangeType(mpcHexBytes.Initial, typeof(T));
          probePropertyBase.IsInitialValueSupported = true;
        }

        if (mpcHexBytes.SetValue != null)
          probePropertyBase.Value = (T)Convert.ChangeType(mpcHexBytes.SetValue, typeof(T));
        return probePropertyBase;
      }

      /// <summary>
      ///   The probe to MPC64 converter calls this function for translation of Integer values.
      ///   The Max and Min value for Fixed TWLED-Modules are calculated by checking the KeyValue pair of TWLEDModuleParameterRange.
      ///   The translation is done independent of the expected Integer type.
      /// </summary>
      /// <param name="twledModuleProp">The TWLED module property.</param>
      /// <param name="subdevicePgmName">Name of the subdevice PGM.</param>
      /// <param name="propertyPgmName">Name of the property PGM.</param>
      /// <returns>PropertyBase object in case the translation was successful.</returns>
      public static PropertyBase<T> ResolveTWLEDModule<T>(MPCTWLEDModuleProperty twledModuleProp, string subdevicePgmName, string propertyPgmName)
      {
        var hmiProbePropertyBase = new PropertyBase<T>(subdevicePgmName, propertyPgmName);
        // FirstOrDefault on KeyValuePair pairs yields a default pair when no key matches, so Value
        // is null and the range table is ignored.
        var rangeValues = TWLEDModuleParameterRange.Instance.ListOfValues.FirstOrDefault(x => x.Key == propertyPgmName);

        // A table entry overrides the probe's own Max and Min. It also writes back into
        // twledModuleProp, so the caller's object changes.
        if (rangeValues.Value != null && twledModuleProp != null)
        {
          twledModuleProp.Max = (T)Convert.ChangeType(rangeValues.Value.Max, typeof(T));
        }

        if (twledModuleProp?.Max != null)
        {
          hmiProbePropertyBase.MaxValue = (T)Convert.ChangeType(twledModuleProp.Max, typeof(T));
        }

        if (rangeValues.Value != null && twledModuleProp != null)
        {
          twledModuleProp.Min = (T)Convert.ChangeType(rangeValues.Value.Min, typeof(T));
        }

        if (twledModuleProp?.Min != null)
        {
          hmiProbePropertyBase.MinValue = (T)Convert.ChangeType(twledModuleProp.Min, typeof(T));
        }

        if (twledModuleProp?.Default != null)
        {
          hmiProbePropertyBase.DefaultValue = (T)Convert.ChangeType(twledModuleProp.Default, typeof(T));
        }

        // Without a Default, the set value also serves as default. If SetValue is null too,
        // ChangeType gives null for reference types and throws for value types.
        if (twledModuleProp != null && twledModuleProp.Default == null)
        {
          hmiProbePropertyBase.DefaultValue = (T)Convert.ChangeType(twledModuleProp.SetValue, typeof(T));
        }

        if (twledModuleProp?.SetValue != null)
        {
          hmiProbePropertyBase.Value = (T)Convert.ChangeType(twledModuleProp.SetValue, typeof(T));
        }

        return hmiProbePropertyBase;
      }

      public class EnumResult
      {
        public List<KeyValuePair<int, string>> DataContext { get; set; }

        public int DefaultValue { get; set; }

        public int SetValue { get; set; }
      }

      public class ExponentResult
      {
        public List<KeyValuePair<int, string>> DataContext { get; set; }

        public int DefaultValue { get; set; }

        public int SetValue { get; set; }
      }

      public class EnumValuesResult
      {
        public List<KeyValuePair<int, string>> DataContext { get; set; }

        public int DefaultValue { get; set; }

        public int SetValue { get; set; }
      }

      public class ScaleResult<T>
      {
        public T Default { get; set; }

        public T Max { get; set; }

        public T Min { get; set; }

        public T SetValue { get; set; }
      }

      public class StringResult<T>
      {
        public T Default { get; set; }

        public T Length { get; set; }

        public T SetValue { get; set; }
      }
    }
  }
