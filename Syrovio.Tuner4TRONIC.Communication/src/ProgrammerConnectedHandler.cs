namespace Syrovio.Tuner4TRONIC.Communication
{
    /// <summary>
    /// </summary>
    /// <param name="programmerInstance"></param>
    public delegate void ProgrammerConnectedHandler(IProgrammer programmerInstance);
}
