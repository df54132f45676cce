/*
 * Lets Identificator decode any detected tag layout into a DriverInfo through one call.
 */
namespace NfcDriverIdentification
{
    interface INfcEncoder
    {
        DriverInfo Decode();
    }
}
