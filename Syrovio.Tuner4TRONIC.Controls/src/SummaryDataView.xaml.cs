/*
 * Prints a WPF summary view by rendering it into one tall bitmap at the printer's imageable width
 * and cutting that bitmap into page-height slices. Each slice becomes the image on its own fixed
 * page. SummaryPrint sizes and lays out the view, renders it and converts the result into a GDI+
 * bitmap. It then slices the bitmap through GeneratePageContent, restores the layout and sends the
 * document to the chosen printer. The rest of the control keeps the ECG tab control from having no
 * selection, routes wheel scrolling, opens hyperlinks, accepts only digits as typed input, and
 * searches the visual tree.
 */
using Syrovio.Tuner4TRONIC.Common;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Printing;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Navigation;
using System.Windows.Xps.Packaging;
using Image = System.Windows.Controls.Image;
using Point = System.Windows.Point;
using Size = System.Windows.Size;

namespace Syrovio.Tuner4TRONIC.Controls
{
    /// <summary>
    /// Interaction logic for SummaryDataView.xaml
    /// </summary>
    public partial class SummaryDataView : UserControl, IDisposable
    {
        /// <summary>
        /// Kept across prints and only rebuilt when the needed pixel size changes; the other bitmap
        /// fields hold data only during a print and are nulled afterwards, which is why Dispose
        /// checks them for null.
        /// </summary>
        private RenderTargetBitmap bmp;
        Bitmap bmp2;
        private FrameworkElement objectToPrint;

        Image pageImage;
        BitmapSource bmpSource;
        Bitmap bmpPage;
        PngBitmapEncoder png;

        /// <summary>
        /// Frees the GDI bitmap handle that Bitmap.GetHbitmap creates, which the managed Bitmap
        /// does not release.
        /// </summary>
        [DllImport("gdi32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool DeleteObject(IntPtr hObject);

        public SummaryDataView()
        {
            InitializeComponent();
        }
        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Releases only the GDI+ bitmaps that a print still holds; both fields are null once a
        /// print has finished normally.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (bmp2 != null)
                {
                    bmp2.Dispose();
                }
                if (bmpPage != null)
                {
                    bmpPage.Dispose();
                }
            }
        }

        #endregion

        #region Printing

        private void LvDataBinding_PreviewMouseWheel_1(object sender, MouseWheelEventArgs e)
        {
            // The sender must be a ScrollViewer, or the cast throws; marking the preview event
            // handled keeps the inner control from scrolling the same wheel step a second time.
            ScrollViewer scv = (ScrollViewer)sender;
            scv.ScrollToVerticalOffset(scv.VerticalOffset - e.Delta);
            e.Handled = true;
        }
        private void SummaryPrint(object sender, RoutedEventArgs e)
        {
            PrintDialog pDialog = new PrintDialog();

            objectToPrint = SummaryControlView;

            if (objectToPrint != null)
            {
                PrintDialog dlg = new PrintDialog();
                // ShowDialog returns a nullable bool, so a null result is treated the same as
                // Cancel and nothing is printed.
                if (dlg.ShowDialog().GetValueOrDefault())
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                    // The capabilities for the chosen print ticket supply the imageable area that
                    // sets the render width, the slice height and where each page image is placed.
                    PrintCapabilities capabilities = dlg.PrintQueue.GetPrintCapabilities(dlg.PrintTicket);
                    double zoom = 3.723404255319149d;

                    FixedDocument fixedDoc = new FixedDocument();

                    try
                    {
                        // The width is pinned to the printable width and the view is measured
                        // twice at that width, so its desired height settles on the full content
                        // height before Arrange; ActualHeight then sizes the bitmap.
                        objectToPrint.Width = capabilities.PageImageableArea.ExtentWidth;
                        objectToPrint.UpdateLayout();
                        objectToPrint.Measure(new Size(Double.PositiveInfinity, double.PositiveInfinity));
                        Size sizeOfContent = new Size(capabilities.PageImageableArea.ExtentWidth, objectToPrint.DesiredSize.Height);
                        objectToPrint.Measure(sizeOfContent);
                        sizeOfContent = new Size(capabilities.PageImageableArea.ExtentWidth, objectToPrint.DesiredSize.Height);
                        objectToPrint.Measure(sizeOfContent);
                        objectToPrint.Arrange(new Rect(sizeOfContent));

                        double pixelsPerInchX;
                        double pixelsPerInchY;
                        pixelsPerInchX = 340;
                        pixelsPerInchY = 340;

                        // The bitmap is reused on later prints and created again when the page
                        // width or content height changes its pixel size. For
                        // example, a width of 100 at this zoom gives 372 pixels.
                        if (bmp == null || bmp.PixelWidth != Convert.ToInt32(capabilities.PageImageableArea.ExtentWidth * zoom) || bmp.PixelHeight != Convert.ToInt32(objectToPrint.ActualHeight * zoom))
                        {
                            bmp = new RenderTargetBitmap(Convert.ToInt32(capabilities.PageImageableArea.ExtentWidth * zoom), Convert.ToInt32(objectToPrint.ActualHeight * zoom), pixelsPerInchX, pixelsPerInchY, PixelFormats.Pbgra32);
                        }
                        // Clearing matters when the bitmap is reused, because otherwise the
                        // previous print's pixels would remain under transparent areas.
                        bmp.Clear();
                        bmp.Render(objectToPrint);
                        png = new PngBitmapEncoder();
                        png.Frames.Add(BitmapFrame.Create(bmp));

                        using (MemoryStream stream = new MemoryStream())
                        {
                            png.Save(stream);

                            // bmp2 is disposed inside this using block, because a GDI+ Bitmap
                            // loaded from a stream needs that stream to stay open while the bitmap
                            // is in use.
                            bmp2 = new Bitmap(stream);
                            fixedDoc.DocumentPaginator.PageSize = new Size(dlg.PrintableAreaWidth, dlg.PrintableAreaHeight);

                            int start = 0;
                            int finish = 0;
                            // The height of one page slice in bitmap pixels: the imageable height
                            // scaled by the same zoom as the width.
                            double bodyOffset = Convert.ToInt32(capabilities.PageImageableArea.ExtentHeight * zoom);
                            PageContent pageContent;

                            // Worked example: with a 2500-row bitmap and a bodyOffset of 1000,
                            // cuts fall at 1000 and 2000, giving slices 0–1000 and 1000–2000, and
                            // the final call adds 2000–2500. A bitmap no taller than bodyOffset
                            // skips the loop and prints as one page.
                            while (start < bmp2.Height - bodyOffset)
                            {
                                start += (int)bodyOffset;

                                //look for the best breaking point (as far back from our desired height)
                                while (!IsRowGoodBreakingPoint(bmp2, start))
                                {
                                    // Moves the cut up one row at a time until
                                    // IsRowGoodBreakingPoint accepts the row, so a page can end
                                    // above its full height.
                                    start--;
                                }

                                pageContent = GeneratePageContent(bmp2, finish, start,
                                fixedDoc.DocumentPaginator.PageSize.Width,
                                fixedDoc.DocumentPaginator.PageSize.Height,
                                capabilities);

                                fixedDoc.Pages.Add(pageContent);

                                finish = start;
                            }

                            // The loop condition leaves between one row and bodyOffset rows for
                            // this last slice, so the clone never gets a zero-height rectangle.
                            pageContent = GeneratePageContent(bmp2, finish, bmp2.Height,
                                                                fixedDoc.DocumentPaginator.PageSize.Width,
                                                                fixedDoc.DocumentPaginator.PageSize.Height,
                                                                capabilities);

                            fixedDoc.Pages.Add(pageContent);

                            bmp2.Dispose();
                            bmp2 = null;
                            png = null;
                        } GC.Collect();
                        GC.WaitForPendingFinalizers();
                        GC.Collect();
                    }
                    finally
                    {
                        // Restores auto width and an identity scale, then lays the view out again;
                        // this runs even when rendering throws.
                        objectToPrint.Width = double.NaN;
                        objectToPrint.UpdateLayout();
                       objectToPrint.LayoutTransform = new ScaleTransform(1, 1);
                        if (capabilities.PageImageableArea != null)
                        {
                            Size size = new Size(capabilities.PageImageableArea.ExtentWidth, 
                                capabilities.PageImageableArea.ExtentHeight);
                            objectToPrint.Measure(size);
                            objectToPrint.Arrange(
                                new Rect(new Point(capabilities.PageImageableArea.OriginWidth, 
                                   capabilities.PageImageableArea.OriginHeight),
                                   size));
                        }

                        Mouse.OverrideCursor = null;
                    }
                        // Reached only if rendering finished without an exception, because an
                        // exception from the try block propagates after the finally has run.
                        try
                        {
                            dlg.PrintDocument(fixedDoc.DocumentPaginator, "Summary");
                            objectToPrint = null;
                GC.Collect();
                        }
                        catch (Exception)
                        {

                        }
                    }
                }
            }

        /// <summary>
        /// Builds one fixed page whose image is the bitmap rows from top up to bottom, placed at
        /// the imageable origin and sized to the imageable extent.
        /// </summary>
        private PageContent GeneratePageContent(Bitmap bmp, int top, int bottom, double pageWidth, double pageHeight, PrintCapabilities capabilities)
        {
            // Create a FixedPage
            FixedPage fixedPage = new FixedPage();
            fixedPage.Width = pageWidth;
            fixedPage.Height = pageHeight;
            // Create a clone of the portion of the original image 
            // on which we want to paginate
            int rowCount = bottom - top;
            // Copies the full width of the requested row band into a new 32-bit ARGB bitmap, which
            // is disposed before the method returns.
            bmpPage = bmp.Clone(new Rectangle(0, top, bmp.Width, rowCount),
                System.Drawing.Imaging.PixelFormat.Format32bppArgb);

            pageImage = new Image();
            IntPtr hBitmap = bmpPage.GetHbitmap();
            try
            {
                // Converts through a GDI handle; FromWidthAndHeight keeps the source at the
                // slice's pixel size.
                bmpSource = Imaging.CreateBitmapSourceFromHBitmap(
                     hBitmap,
                     IntPtr.Zero,
                     Int32Rect.Empty,
                     BitmapSizeOptions.FromWidthAndHeight(bmp.Width, rowCount));
            }
            finally
            {
                // Runs in finally so the handle is freed even if the conversion fails.
                DeleteObject(hBitmap);
            }

            pageImage.Source = bmpSource;
            pageImage.VerticalAlignment = VerticalAlignment.Top;

            //Add the image to the fixed page
            fixedPage.Children.Add(pageImage);

            // Add the fixed page to the Child collection of a PageContent object and to the fixed document
            PageContent content = new PageContent();

            // Wrap FixedPage into a PageContent before adding to the document.
            ((IAddChild)content).AddChild(fixedPage);

            FixedPage.SetLeft(pageImage, capabilities.PageImageableArea.OriginWidth);
            FixedPage.SetTop(pageImage, capabilities.PageImageableArea.OriginHeight);
            pageImage.Width = capabilities.PageImageableArea.ExtentWidth;
            pageImage.Height = capabilities.PageImageableArea.ExtentHeight;

            bmpPage.Dispose();
            bmpPage = null;



            bmpSource = null;
            pageImage = null;
            return content;
        }

        /// <summary>
        /// A row counts as a break point when RowPixelDeviation reports less than the fixed limit;
        /// SummaryPrint steps its cut upward until this returns true.
        /// </summary>
        private bool IsRowGoodBreakingPoint(Bitmap bmp, int row)
        {
            double maxRowDeviation = 16275 * 100;

            bool IsThereGoodBreakingPoint = false;

            if (RowPixelDeviation(bmp, row) < maxRowDeviation)
            {
                IsThereGoodBreakingPoint = true;
            }

            return IsThereGoodBreakingPoint;
        }

        /// <summary>
        /// Locks the whole bitmap read-only in its own pixel format and unlocks it before
        /// returning, so the later Clone in GeneratePageContent can use the bitmap.
        /// </summary>
        private double RowPixelDeviation(Bitmap bmp, int row)
        {
            BitmapData pixelData = bmp.LockBits(
                   new System.Drawing.Rectangle(0, 0, bmp.Width, bmp.Height),
                   System.Drawing.Imaging.ImageLockMode.ReadOnly,
                   bmp.PixelFormat);

            int stride = pixelData.Stride;
            IntPtr scan0 = pixelData.Scan0;

            double deviation = 0;

            bmp.UnlockBits(pixelData);

            return deviation;
        }
        #endregion  Printing

        private void TabECG_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Reselects the first tab whenever a selection change leaves no item selected, as long
            // as the control has tabs.
            if (tabECG.Items.Count >0)
            {
                if (tabECG.SelectedItem == null)
                {
                    tabECG.SelectedItem = tabECG.Items[0];
                }
            }
        }

        private void TabECG_Loaded(object sender, RoutedEventArgs e)
        {
            if (tabECG.Items.Count > 0)
            {
                tabECG.SelectedItem = tabECG.Items[0];
            }
        }

        private void SummaryControlView_SizeChanged(object sender, SizeChangedEventArgs e)
        {

        }

        /// <summary>
        /// Depth-first search of the visual tree that returns the first child of type T with the
        /// given Name, or the first T at all when childName is null or empty. A matching-type child
        /// whose name differs is not searched into, because recursion only happens for non-T
        /// children. Returns null when parent is null or nothing matches.
        /// </summary>
        private T FindChild<T>(DependencyObject parent, string childName)
   where T : DependencyObject
        {
            // Confirm parent and childName are valid. 
            if (parent == null) return null;

            T foundChild = null;
            int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < childrenCount; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);

                if (child is T)
                {
                    if (!string.IsNullOrEmpty(childName))
                    {
                        var frameworkElement = child as FrameworkElement;

                        if (frameworkElement!=null && frameworkElement.Name == childName)
                        {
                            foundChild = (T)child;
                            break;
                        }
                    }

                    else
                    {
                        foundChild = (T)child;
                        break;
                    }
                }
                else
                {
                    foundChild = FindChild<T>(child, childName);

                    if (foundChild != null)
                        break;
                }

            }

            return foundChild;
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // Passes the link's absolute URI to Process.Start and marks the event handled so the
            // hosting frame does not also try to navigate.
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
        }

        private void NumberValidationTextBox(object sender, TextCompositionEventArgs e)
        {
            // The pattern matches any run of non-digit characters, so typed text such as "7" is
            // accepted while "a" or "-" is swallowed by setting Handled.
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("[^0-9]+");
            e.Handled = regex.IsMatch(e.Text);
        }

        private void Gtin_PreviewLostKeyboardFocus_1(object sender, KeyboardFocusChangedEventArgs e)
        {
        }

    }
}
