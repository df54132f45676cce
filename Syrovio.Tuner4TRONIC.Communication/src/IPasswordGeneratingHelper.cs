/*
 * Turns raw bytes into a password string; the derivation is left to implementers.
 */
namespace Syrovio.Tuner4TRONIC.Communication
{
    public interface IPasswordGeneratingHelper
    {
        string GeneratePassword(byte[] data);
    }
}
