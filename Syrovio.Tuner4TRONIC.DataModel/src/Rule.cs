namespace Syrovio.Tuner4TRONIC.DataModel
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Represents a rule with a function and an associated message
    /// </summary>
    /// <typeparam name="T">Type of rule</typeparam>
    public class Rule<T>
    {
        /// <summary>
        /// Initializes a new instance of the Rule class
        /// </summary>
        /// <param name="test">Function delegate</param>
        /// <param name="message">Associated message</param>
        public Rule(Func<T, bool> test, string message)
        {
            // This form leaves Validate null. Callers must check which delegate was set before
            // invoking it.
            this.Test = test;
            this.Message = message;
        }

        /// <summary>
        /// Initializes a new instance of the Rule class
        /// </summary>
        /// <param name="validate">Validation function to run the checks</param>
        public Rule(Func<T, List<string>, bool> validate)
        {
            // This form leaves Test and Message null. The delegate adds its messages to the list
            // it receives and returns the overall result.
            this.Validate = validate;
        }

        /// <summary>
        /// Gets or sets the message associated with the rule
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Gets or sets the function delegate for the rule
        /// </summary>
        public Func<T, bool> Test { get; set; }

        /// <summary>
        /// Gets or sets the validation function delegate for the rule
        /// </summary>
        public Func<T, List<string>, bool> Validate { get; set; }
    }
}
