namespace Syrovio.Wpf.Controls.GenericAboutControl.Service
{
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;

    /// <summary>
    /// Prints rich text (RTF) documents.
    /// </summary>
    public class RichTextPrintService
    {
        /// <summary>
        /// Asks for a printer and prints the RTF file on it.
        /// </summary>
        /// <param name="rtfFileName">Name of the RTF file.</param>
        public void PrintRichText(string rtfFileName)
        {
            FlowDocument document = new FlowDocument();
            using (FileStream stream = File.OpenRead(rtfFileName))
            {
                new TextRange(document.ContentStart, document.ContentEnd).Load(stream, DataFormats.Rtf);
            }

            PrintDialog printDialog = new PrintDialog();
            if (printDialog.ShowDialog() == true)
            {
                document.PageWidth = printDialog.PrintableAreaWidth;
                document.ColumnWidth = printDialog.PrintableAreaWidth;
                printDialog.PrintDocument(((IDocumentPaginatorSource)document).DocumentPaginator, Path.GetFileName(rtfFileName));
            }
        }
    }
}
