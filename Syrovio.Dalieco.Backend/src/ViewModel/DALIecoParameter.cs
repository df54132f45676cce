namespace Syrovio.Dalieco.Backend.ViewModel
{
    using System.Xml.Linq;

    /// <summary>
    /// A parameter of a configuration listed for upload or download: its XML node and whether it
    /// is selected.
    /// </summary>
    public class DALIecoParameter
    {
        public DALIecoParameter(bool isSelected)
        {
            this.IsSelected = isSelected;
        }

        public bool IsSelected { get; set; }

        /// <summary>
        /// Gets or sets the XML node of the parameter; its "Value" attribute holds the value.
        /// </summary>
        public XElement Node { get; set; }
    }

    /// <summary>
    /// A config byte parameter whose four flag bits are selected one by one.
    /// </summary>
    public class DALIecoMultiParameter : DALIecoParameter
    {
        public DALIecoMultiParameter(bool bit0, bool bit1, bool bit2, bool bit3)
            : base(bit0 || bit1 || bit2 || bit3)
        {
            this.SelectedBits = new[] { bit0, bit1, bit2, bit3 };
        }

        public bool[] SelectedBits { get; private set; }
    }
}
