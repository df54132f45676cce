namespace Syrovio.Tuner4TRONIC.Communication
{
    /// <summary>
    /// Event signature: a sender plus DataSendEventArgs describing sent data.
    /// </summary>
    public delegate void DataSendEventHandler(object sender, DataSendEventArgs args);
}
