namespace Syrovio.Dalieco.Backend.ViewModel
{
    using System.Globalization;

    /// <summary>
    /// A culture the program's strings are installed in, offered in the language menu of its
    /// main window backend.
    /// </summary>
    public class CultureInfoEx
    {
        public CultureInfoEx(string name, MainWindowVM owner)
        {
            this.Culture = new CultureInfo(name, false);
            this.Owner = owner;
        }

        public CultureInfo Culture { get; private set; }

        public MainWindowVM Owner { get; private set; }
    }
}
