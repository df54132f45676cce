namespace IdentityData
{
    /// <summary>
    /// Holds the fixed publisher identity bytes for licence feature requests.
    /// </summary>
    internal static class IdentityClient
    { 
        // Placeholder: supply the publisher's licensing identity data here.
        internal static readonly byte[] IdentityData = new byte[] { 
          0x00 };
    }
}
