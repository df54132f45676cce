/*
 * SetData stores a received array through SetBuffer, then calls the subclass's ProcessData to
 * interpret it.
 */
namespace Syrovio.Tuner4TRONIC.Communication
{
    public abstract class InputReport : HIDReport
    {
        public abstract void ProcessData();

        public InputReport(HIDDevice oDev)
            : base(oDev)
        {

        }

        public void SetData(byte[] arrData)
        {
            SetBuffer(arrData);
            ProcessData();
        }

    }
}
