namespace Syrovio.Tuner4TRONIC.Common
{
    using System;

    /// <summary>
    /// This class holds the argument for normal transfer.
    /// </summary>
    /// <typeparam name="T">generic type</typeparam>
    public class CopyFeaturesEventArgs<T> : EventArgs
    {
        /// <summary>  
        ///     Initializes a new instance of the <see cref="CopyFeaturesEventArgs{T}"/> 
        ///     class.  
        /// </summary>  
        /// <param name="copiedECGDescription">     The copied ecg description. </param>  
        /// <param name="messageToDisplay">         Message received from datalayer. </param> 
        public CopyFeaturesEventArgs(T copiedECGDescription, string messageToDisplay)
        {
            // Neither value is checked, so either may be null when T is a reference type. Both
            // properties have public setters, so a handler can replace them after the event is
            // raised.
            this.CopiedECGDescription = copiedECGDescription;

            this.MessageToDisplay = messageToDisplay;
        }   // end "CopyFeaturesEventArgs"

        /// <summary>  Gets or sets the copied ecg description.    </summary>
        /// <value>  The copied ecg description. </value>
        public T CopiedECGDescription { get; set; }   // end "CopiedECGDescription"

        /// <summary>  Gets or sets a message describing the message to display. </summary>
        /// <value>  A message describing the message to display.    </value>
        public string MessageToDisplay { get; set; }   // end "MessageToDisplay"
    }
}
