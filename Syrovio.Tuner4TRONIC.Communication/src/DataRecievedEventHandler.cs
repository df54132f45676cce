/*
 * Event signature: a sender plus DataRecievedEventArgs describing received data.
 */
namespace Syrovio.Tuner4TRONIC.Communication
{
    public delegate void DataRecievedEventHandler(object sender, DataRecievedEventArgs args);
}
