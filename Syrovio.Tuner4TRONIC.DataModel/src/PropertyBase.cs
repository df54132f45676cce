using System;
using System.Collections.Generic;
using System.Linq;
using Syrovio.Tuner4TRONIC.Common.Helper;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// Class to represent the Property
    /// </summary>
    /// <typeparam name="T">Type of the data.</typeparam>
    public class PropertyBase<T> : NotificationObject
    {
        /// <summary>
        /// Field to hold the default value.
        /// </summary>
        private T defaultValue;

        /// <summary>
        /// Field to hold the exponent value.
        /// </summary>
        private T exponent;

        /// <summary>
        /// Field to hold the maximum value.
        /// </summary>
        private T maxValue;

        /// <summary>
        /// Field to hold the minimum value.
        /// </summary>
        private T minValue;

        /// <summary>
        /// Field to hold the multiplier value.
        /// </summary>
        private decimal multiplier;

        /// <summary>
        /// Field to hold the off value.
        /// </summary>
        private T off;

        /// <summary>
        /// Field to hold the initial value.
        /// </summary>
        private T initial;

        /// <summary>
        /// Field to hold the offset value.
        /// </summary>
        private T offset;

        /// <summary>
        /// Field to hold the value of the property.
        /// </summary>
        private T value;

        /// <summary>
        /// Field to hold the programming name of the property.
        /// </summary>
        private readonly string propertyPgmName = string.Empty;

        /// <summary>
        /// Field to hold the rules of the property.
        /// </summary>
        private readonly IList<Rule<T>> rules = new List<Rule<T>>();

        /// <summary>
        /// Field to hold the parent subdevice programming name.
        /// </summary>
        private string subdevicePgmName = string.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyBase{T}" /> class.
        /// </summary>
        public PropertyBase()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyBase{T}" /> class.
        /// </summary>
        /// <param name="subdevicePgmName">Programming name of the subdevice.</param>
        /// <param name="propertyPgmName">Programming name of the property.</param>
        public PropertyBase(string subdevicePgmName, string propertyPgmName)
        {
            this.subdevicePgmName = subdevicePgmName;
            this.propertyPgmName = propertyPgmName;
        }

        /// <summary>
        /// Gets the programming name of the property.
        /// </summary>
        public string PropertyPgmName
        {
            // Set only by the two-argument constructor; the parameterless one leaves it as the
            // empty string.
            get { return this.propertyPgmName; }
        }

        /// <summary>
        /// Gets or sets the default value for the property - "default".
        /// </summary>
        public T DefaultValue
        {
            get { return this.defaultValue; }
            set { this.defaultValue = value; }
        }

        /// <summary>
        /// Gets or sets the exponent value for the property. If the value of the exonent is not '0', then the value should be calculated
        /// as value ^ 10 ^ exponent - "exponent".
        /// </summary>
        public T Exponent
        {
            get { return this.exponent; }
            set { this.exponent = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the property is Off or not - "off".
        /// </summary>
        public bool IsOffSupported { get; set; }

        /// <summary>
        /// Gets or sets the maximum value for the property - "max".
        /// </summary>
        public T MaxValue
        {
            get { return this.maxValue; }
            set { this.maxValue = value; }
        }

        /// <summary>
        /// Gets or sets the minimum value for the property - "min".
        /// </summary>
        public T MinValue
        {
            get { return this.minValue; }
            set { this.minValue = value; }
        }

        /// <summary>
        /// Gets or sets the multiplier value for the property - "multiplier".
        /// </summary>
        public decimal Multiplier
        {
            // The field defaults to 0, unlike MPCScale, whose multiplier defaults to 1, so it must
            // be copied over or set.
            get { return this.multiplier; }
            set { this.multiplier = value; }
        }

        /// <summary>
        /// Gets or sets the off value for the property - "off".
        /// </summary>
        public T Off
        {
            get { return this.off; }
            set { this.off = value; }
        }

        /// <summary>
        /// Gets or sets the initial value for the property.
        /// </summary>
        public T Initial
        {
            get { return this.initial; }
            set { this.initial = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the initial value is supported or not.
        /// </summary>
        public bool IsInitialValueSupported { get; set; }

        /// <summary>
        /// Gets or sets the offset value for the property - "offset".
        /// </summary>
        public T Offset
        {
            get { return this.offset; }
            set { this.offset = value; }
        }

        /// <summary>
        /// Gets the collections of rules for the property - "rules".
        /// </summary>
        public IList<Rule<T>> Rules
        {
            get { return this.rules; }
        }

        /// <summary>
        /// Gets or sets the value of the particular property.
        /// </summary>
        [Trackable(true)]
        public T Value
        {
            get
            {
                return this.value;
            }

            set
            {
                this.value = value;
                this.RaisePropertyChanged(() => this.Value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the length of the data is supported.
        /// </summary>
        public bool IsLengthSupported { get; set; }

        /// <summary>
        /// Gets or sets the length of the data.
        /// </summary>
        public int Length { get; set; }

        /// <summary>
        /// Check whether the given value is valid or not based upon the min and max value of the property.
        /// </summary>
        /// <param name="value">Value of the property.</param>
        /// <returns>True/False depending upon the validation.</returns>
        public bool IsValid(T value)
        {
            // A property with no rules accepts any value, including null for reference types.
            if (this.rules == null || this.rules.Count == 0)
            {
                return true;
            }

            // Stops at the first failing rule; Validate instead reports every failing rule.
            if (this.Rules.Any(r => !r.Test(value)))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Validates the property for min and max value.
        /// </summary>
        /// <param name="t">Value of the property.</param>
        /// <returns>List of error messages, if validation fails for the particular property.</returns>
        public IEnumerable<string> Validate(T t)
        {
            // The query is lazy, so the rules run each time the result is enumerated, and an empty
            // result means valid.
            return this.Rules.Where(r => !r.Test(t)).Select(r => r.Message);
        }
    }
}
