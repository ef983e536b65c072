/*
 * Prints a ScatterGraph on one landscape page, with a header line at the top and a colour-keyed
 * legend in a strip on the right. The constructor hooks OnPrintPage to the document's PrintPage
 * event and gives the document to the print dialog. Print shows the dialog, and only after OK sets
 * the job name and landscape and starts printing, which raises PrintPage. OnPrintPage then draws
 * the header, the legend and the graph image. Dispose releases the document and the dialog.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Drawing;
using NationalInstruments.UI.WindowsForms;
using DataNetBase;

namespace DataNetR3
{
    internal class CWGraphPrinter : IDisposable
    {
        List<PlotInformation> PlotInfoArray;
        ScatterGraph target = null;
        PrintDocument document = null;
        PrintDialog dialog = null;
        string HeaderStr = null;

        /// <summary>
        /// Only printTarget is checked for null here. The plot list and header string are stored as
        /// given and are first used when a page is printed.
        /// </summary>
        public CWGraphPrinter(ScatterGraph printTarget, List<PlotInformation> PlotInfoArray, string HeaderStr)
        {
            if (printTarget == null)
            {
                throw new ArgumentNullException("printTarget");
            }
            this.PlotInfoArray = PlotInfoArray;
            this.HeaderStr = HeaderStr;
            this.target = printTarget;
            this.document = new PrintDocument();
            this.dialog = new PrintDialog();
            this.dialog.UseEXDialog = true;

            this.document.PrintPage += new PrintPageEventHandler(OnPrintPage);
            this.dialog.Document = document;
        }

        public void Print()
        {
            if (this.dialog.ShowDialog() == DialogResult.OK)
            {
                this.document.DocumentName = SettingsFile.BaseSettings.ProductName + SettingsFile.BaseSettings.GetString("MSG764");
                this.document.DefaultPageSettings.Landscape = true;
                this.document.Print();
            }
        }

        private void OnPrintPage(object sender, PrintPageEventArgs e)
        {
            this.PrintHeader(e);
            // The image is 300 narrower than the margin box, and the legend starts 250 left of the
            // right margin, so the two do not overlap. With a margin width of 1000, the graph
            // covers Left to Left+700 and the legend starts at Left+750. The 20 taken off the
            // height matches the 20 offset below the header.
            Size t_size = new Size(e.MarginBounds.Width - 300, e.MarginBounds.Height - 20);
            this.PrintLegend(e);
            using (Image Picture = target.ToImage(t_size)) e.Graphics.DrawImage(Picture, e.MarginBounds.Left, e.MarginBounds.Top + 20);
        }

        private void PrintHeader(PrintPageEventArgs e)
        {
            StringFormat format = new StringFormat();
            format.Trimming = StringTrimming.Word;
            format.FormatFlags = StringFormatFlags.NoWrap | StringFormatFlags.LineLimit | StringFormatFlags.NoClip;
            format.Alignment = StringAlignment.Near;

            Font font = new Font("Tahoma", 8f, FontStyle.Regular, GraphicsUnit.Point);
            // NoWrap keeps the header on one line starting at the top-left margin corner, and the
            // rectangle's height comes from the measured text.
            RectangleF bounds = new RectangleF(e.MarginBounds.Left, e.MarginBounds.Top, (float)e.PageBounds.Width - (float)e.MarginBounds.Right - (float)e.MarginBounds.Left, e.Graphics.MeasureString(HeaderStr, font).Height);
            e.Graphics.DrawString(HeaderStr, font, new SolidBrush(System.Drawing.Color.Black), bounds, format);
        }

        private void PrintLegend(PrintPageEventArgs e)
        {
            float RemainingWidth = (float)e.MarginBounds.Right - 250;
            float RemainingHeight = (float)e.MarginBounds.Top + 20;
            string String = SettingsFile.BaseSettings.GetString("MSG765");

            StringFormat format = new StringFormat();
            format.Trimming = StringTrimming.Word;
            format.FormatFlags = StringFormatFlags.NoWrap | StringFormatFlags.LineLimit | StringFormatFlags.NoClip;
            format.Alignment = StringAlignment.Near;
            Font font = new Font("Tahoma", 7f, FontStyle.Regular, GraphicsUnit.Point);
            SizeF sizeF;
            RectangleF bounds;
            // The loop starts at 1, so entry 0 of PlotInfoArray gets no legend line. target.Plots
            // must have an entry at every index below PlotInfoArray.Count, because each entry
            // takes its colour from the plot at the same index.
            for (int i = 1; i < PlotInfoArray.Count; i++)
            {
                SolidBrush Brush = new SolidBrush(target.Plots[i].LineColor);
                using (Brush)
                {
                    String = PlotInfoArray[i].LoggerInfo.SerialNumber.ToString() + ", " + PlotInfoArray[i].LoggerInfo.Comment + " - ";
                    sizeF = e.Graphics.MeasureString(String, font);
                    bounds = new RectangleF(RemainingWidth, RemainingHeight, sizeF.Width, sizeF.Height);
                    // Each entry uses two lines: serial number and comment, then sensor name.
                    // There is a 2 gap after the first line and a 5 gap after the second. With a
                    // text height of 11, the first line sits at Top+20, the second at Top+33 and
                    // the next entry at Top+49.
                    RemainingHeight += sizeF.Height + 2;
                    e.Graphics.DrawString(String, font, Brush, bounds, format);
                    String = PlotInfoArray[i].SensorInfo.GetSensorNameString(SettingsFile.BaseSettings.CelsiusMode);
                    sizeF = e.Graphics.MeasureString(String, font);
                    bounds = new RectangleF(RemainingWidth, RemainingHeight, sizeF.Width, sizeF.Height);
                    RemainingHeight += sizeF.Height + 5;
                    e.Graphics.DrawString(String, font, Brush, bounds, format);
                } // dispose Brush
            } // for
        }

        /// <summary>
        /// After this call the printer cannot print again, since its document and dialog are
        /// disposed.
        /// </summary>
        public void Dispose()
        {
            this.document.Dispose();
            this.dialog.Dispose();
            GC.SuppressFinalize(this);
        }
    }
}
