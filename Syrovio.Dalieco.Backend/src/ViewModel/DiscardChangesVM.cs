namespace Syrovio.Dalieco.Backend.ViewModel
{
    using Properties;

    /// <summary>
    /// Backend of the dialog that asks whether unsaved changes may be discarded.
    /// </summary>
    public class DiscardChangesVM : DialogVM
    {
        public override string Title
        {
            get { return Resources.IDS_Warning; }
        }
    }
}
