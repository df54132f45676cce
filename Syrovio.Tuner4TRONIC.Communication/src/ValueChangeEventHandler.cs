namespace Syrovio.Tuner4TRONIC.Communication
{
    /// <summary>
    /// Handler signature that receives the sender together with a ValueEventArgs instance.
    /// </summary>
    public delegate void ValueChangeEventHandler(object sender, ValueEventArgs args);
}
