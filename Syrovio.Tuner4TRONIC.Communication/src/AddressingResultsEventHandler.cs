/*
 * Callback signature carrying one addressing result for a port, its finish flag and both
 * addresses.
 */
namespace Syrovio.Tuner4TRONIC.Communication
{
    public delegate void AddressingResultsEventHandler(byte port, TypeAddressingResult result, bool finish, byte shortAddress, uint randomAddress);
}
