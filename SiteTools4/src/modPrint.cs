using System.Drawing;
using System.Windows.Forms;

namespace SiteTools4
{
    public static class modPrint
    {
        public static int PrinterPageCount;
        public static int PrinterPage;
        public static int PrinterRow;
        // Report units from the report's top to the top of the page being printed.
        public static int PrinterAreaTop;

        /// <summary>
        /// Prints the rows whose Top falls on this page, from row on, with the document name and
        /// page number below them. Returns the next row, or 0 when all are drawn.
        /// </summary>
        public static int PrintReport(Graphics g, int heightLot, int dx, int dy, int row, string docName)
        {
            // The page is in 1/1000 inch (PageScale 0.1 of 1/100 inch). libgdiplus draws nothing
            // under a PageScale other than 1, so the same scale comes from a transform.
            g.PageScale = 1f;
            g.ScaleTransform(0.1f, 0.1f);
            int next = modReport.DrawRows(g, row, PrinterAreaTop, heightLot, dx, dy);
            using (var font = new Font("Arial", 110f, GraphicsUnit.World))
            {
                g.DrawString(docName + " - Page " + PrinterPage + " of " + PrinterPageCount, font, Brushes.Black, 500 + dx, heightLot + dy);
            }
            return next;
        }

        /// <summary>
        /// Keeps a window's place and size between showings.
        /// </summary>
        public class clsWindowPP
        {
            private bool saved;
            private Point location;
            private Size size;

            public void Load(ref PrintPreviewDialog frm)
            {
                if (this.saved)
                {
                    frm.StartPosition = FormStartPosition.Manual;
                    frm.Location = this.location;
                    frm.Size = this.size;
                }
            }

            public void Save(ref PrintPreviewDialog frm)
            {
                this.saved = true;
                this.location = frm.Location;
                this.size = frm.Size;
            }
        }
    }
}
