/*
 * Callback signature that passes one IDaliUnit instance to its subscriber.
 */
namespace Syrovio.Tuner4TRONIC.Communication
{
    public delegate void  DaliConnectedHandler(IDaliUnit daliInstance);
}
