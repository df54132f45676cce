namespace Syrovio.Dalieco.Backend.ViewModel
{
    using Properties;

    /// <summary>
    /// Backend of the dialog that opens a project file.
    /// </summary>
    public class OpenFileVM : DialogVM
    {
        public override string Title
        {
            get { return Resources.IDS_Open; }
        }
    }
}
