namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// Interface for writable data models
    /// </summary>
    public interface IWritable
    {
        /// <summary>
        /// Gets a value indicating whether this instance is modified.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is modified; otherwise, <c>false</c>.
        /// </value>
        bool IsModified
        {
            // Reports whether the instance has changed, together with GetMemoryArea, which
            // supplies the memory bytes to write.
            get;
        }

        /// <summary>
        /// Gets the memory area.
        /// </summary>
        /// <returns></returns>
        ByteArray GetMemoryArea();
    }
}
