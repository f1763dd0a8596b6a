using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace SiteTools4
{
    public static class modReport
    {
        public class clsCol
        {
            public string Name;
            public string Units;
            public string Format;
            public int Width;

            public clsCol(string name, string units, string format, int width)
            {
                this.Name = name;
                this.Units = units;
                this.Format = format;
                this.Width = width;
            }
        }

        /// <summary>
        /// One report row. Top, Height and the cells' places are in 1/1000 inch.
        /// </summary>
        public class clsRepRow
        {
            public int Top;
            public int Height;
            public bool Bold;
            public string[] Text;
            public int[] Left;
            public int[] Width;
        }

        public class clsColor
        {
            public string Name;
            public Color C;

            public clsColor(string name, Color c)
            {
                this.Name = name;
                this.C = c;
            }
        }

        public enum eHighLight { SelectAll }

        public class clsHighLight
        {
            // The report bitmap with the selection shaded.
            public Bitmap bSel;
            // By row, then cell.
            public bool[][] Selected = new bool[0][];

            public string SelectedToText()
            {
                var sb = new StringBuilder();
                for (int r = 0; r < this.Selected.Length && r < repRows.Length; r++)
                {
                    if (Array.IndexOf(this.Selected[r], true) >= 0)
                    {
                        sb.AppendLine(CellsText(repRows[r], "\t", r, this.Selected));
                    }
                }
                return sb.ToString();
            }

            public string AllText()
            {
                return ReportText("\t");
            }
        }

        public static clsRepRow[] repRows = new clsRepRow[0];
        public static Bitmap reptB;
        public static Graphics reptG;
        public static clsColor[] cColor = { new clsColor("ScreenColour", Color.White), new clsColor("SelectColour", Color.FromArgb(90, Color.RoyalBlue)) };

        public static int GetColorID(string name)
        {
            return Array.FindIndex(cColor, c => c.Name == name);
        }

        /// <summary>
        /// Adds a row below the last one, its height from the most lines in a cell.
        /// </summary>
        public static void AddRow(string[] text, int[] left, int[] width, bool bold = false)
        {
            int top = 500;
            if (repRows.Length > 0)
            {
                clsRepRow last = repRows[repRows.Length - 1];
                top = last.Top + last.Height;
            }
            int lines = 1;
            foreach (string t in text)
            {
                lines = Math.Max(lines, t.Split('\n').Length);
            }
            Array.Resize(ref repRows, repRows.Length + 1);
            repRows[repRows.Length - 1] = new clsRepRow { Top = top, Height = lines * 170 + 30, Bold = bold, Text = text, Left = left, Width = width };
        }

        /// <summary>
        /// Draws the rows from row on whose Top falls before areaTop + areaHeight, shifted up by
        /// areaTop and by dx, dy. Returns the next row, or 0 when all are drawn.
        /// </summary>
        public static int DrawRows(Graphics g, int row, int areaTop, int areaHeight, int dx, int dy)
        {
            using (var font = new Font("Arial", 125f, GraphicsUnit.World))
            using (var bold = new Font("Arial", 125f, FontStyle.Bold, GraphicsUnit.World))
            using (var noClip = new StringFormat(StringFormatFlags.NoClip))
            {
                while (row < repRows.Length && repRows[row].Top < (long)areaTop + areaHeight)
                {
                    clsRepRow r = repRows[row];
                    for (int c = 0; c < r.Text.Length; c++)
                    {
                        var rect = new RectangleF(r.Left[c] + dx, r.Top - areaTop + dy, r.Width[c], r.Height);
                        g.DrawString(r.Text[c], r.Bold ? bold : font, Brushes.Black, rect, noClip);
                    }
                    row++;
                }
            }
            return row < repRows.Length ? row : 0;
        }

        /// <summary>
        /// Sets a screen bitmap's units to the report's 1/1000 inch at 96 dots an inch; fonts are
        /// in these world units too, so that text keeps its size on screen and printer.
        /// </summary>
        public static void ScreenUnits(Graphics g)
        {
            g.PageUnit = GraphicsUnit.Pixel;
            g.ScaleTransform(0.096f, 0.096f);
        }

        public static void HighlightReport(clsHighLight hl, Bitmap bmp, eHighLight how)
        {
            hl.Selected = Array.ConvertAll(repRows, r => Array.ConvertAll(r.Text, t => how == eHighLight.SelectAll));
            hl.bSel = new Bitmap(bmp);
            using (Graphics g = Graphics.FromImage(hl.bSel))
            using (var brush = new SolidBrush(cColor[GetColorID("SelectColour")].C))
            {
                ScreenUnits(g);
                for (int r = 0; r < repRows.Length; r++)
                {
                    for (int c = 0; c < repRows[r].Text.Length; c++)
                    {
                        if (hl.Selected[r][c])
                        {
                            g.FillRectangle(brush, repRows[r].Left[c], repRows[r].Top, repRows[r].Width[c], repRows[r].Height);
                        }
                    }
                }
            }
        }

        private static string CellsText(clsRepRow row, string sep, int r, bool[][] selected)
        {
            var cells = new System.Collections.Generic.List<string>();
            for (int c = 0; c < row.Text.Length; c++)
            {
                if (selected == null || selected[r][c])
                {
                    string t = row.Text[c].Replace("\r\n", " ").Replace("\n", " ");
                    if (sep == "," && (t.IndexOf(',') >= 0 || t.IndexOf('"') >= 0))
                    {
                        t = "\"" + t.Replace("\"", "\"\"") + "\"";
                    }
                    cells.Add(t);
                }
            }
            return string.Join(sep, cells);
        }

        private static string ReportText(string sep)
        {
            var sb = new StringBuilder();
            for (int r = 0; r < repRows.Length; r++)
            {
                sb.AppendLine(CellsText(repRows[r], sep, r, null));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Asks where to save the report as txt, csv or pdf, then writes it.
        /// </summary>
        public static void SaveReport(string ext)
        {
            using (var dia = new SaveFileDialog())
            {
                dia.Filter = ext.ToUpper() + " files (*." + ext + ")|*." + ext;
                dia.DefaultExt = ext;
                if (dia.ShowDialog() == DialogResult.OK)
                {
                    WriteReport(dia.FileName, ext);
                }
            }
        }

        public static void WriteReport(string fileName, string ext)
        {
            if (ext == "pdf")
            {
                // The report bitmap, cut into letter-size slices, one a page.
                var doc = new PdfSharp.Pdf.PdfDocument();
                int slice = 1056;
                for (int y = 0; y < reptB.Height; y += slice)
                {
                    int h = Math.Min(slice, reptB.Height - y);
                    using (Bitmap part = reptB.Clone(new Rectangle(0, y, reptB.Width, h), reptB.PixelFormat))
                    using (var stream = new MemoryStream())
                    {
                        part.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                        stream.Position = 0;
                        PdfSharp.Pdf.PdfPage page = doc.AddPage();
                        using (PdfSharp.Drawing.XGraphics gfx = PdfSharp.Drawing.XGraphics.FromPdfPage(page))
                        using (PdfSharp.Drawing.XImage img = PdfSharp.Drawing.XImage.FromStream(stream))
                        {
                            gfx.DrawImage(img, 0, 0, part.Width * 0.75, h * 0.75);
                        }
                    }
                }
                doc.Save(fileName);
            }
            else
            {
                File.WriteAllText(fileName, ReportText(ext == "csv" ? "," : "\t"));
            }
        }
    }
}
