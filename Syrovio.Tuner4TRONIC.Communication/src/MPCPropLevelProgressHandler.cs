/*
 * Progress callback giving the total number of MPC properties to read and the number read so far.
 */
namespace Syrovio.Tuner4TRONIC.Communication
{
    public delegate void MPCPropLevelProgressHandler(int totalMPCPropToRead, int mpcsRead);
}
