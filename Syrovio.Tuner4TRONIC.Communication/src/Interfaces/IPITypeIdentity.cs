namespace Syrovio.Tuner4TRONIC.Communication.Interfaces
{
    /// <summary>
    /// Marks the device managers that scan for one kind of programming interface (DALI USB, NFC
    /// reader, OT serial programmer). It has no members: the managers work through static methods.
    /// </summary>
    public interface IPITypeIdentity
    {
    }
}
