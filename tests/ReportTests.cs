/*
 * Tests the report side of frmSiteTools: selection shading and clipboard copy, saving as text, CSV
 * and PDF, print pagination, the preview window's remembered placement, and batch files. Most
 * tests start from TableForm, which leaves a table report built in the static modReport.repRows
 * and modReport.reptB. Private controls and handlers are reached through Priv.Get and Priv.Call.
 * Because modReport, modPrint and modColumns hold static state, each assertion reads whatever the
 * last refresh or handler left there.
 */
using System;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SiteTools4;
using Xunit;

public class ReportTests
{
    /// <summary>
    /// Selecting tab 1 and calculator 1 before running the tick handler makes the refresh build the
    /// table report rather than a single result. The form is shown first, as on screen, and the
    /// caller owns it and disposes it.
    /// </summary>
    static frmSiteTools TableForm()
    {
        var frm = new frmSiteTools();
        frm.Show();
        Priv.Get<TabControl>(frm, "tabsMain").SelectedIndex = 1;
        Priv.Get<ComboBox>(frm, "cmbMethod").SelectedIndex = 1;
        Priv.Call(frm, "timRefresh_Tick", null, EventArgs.Empty);
        return frm;
    }

    [Fact]
    public void SelectAllShadesAndCopyTakesTheReport()
    {
        using (var frm = TableForm())
        {
            var hl = Priv.Get<modReport.clsHighLight>(frm, "hlMain");
            // With nothing selected, SelectedToText is empty, so the copy handler copies the whole
            // report, as the next assertion checks.
            Assert.Equal("", hl.SelectedToText());
            Priv.Call(frm, "mncCopy_Click", null, EventArgs.Empty);
            // The clipboard text has its CRLF line ends turned into Environment.NewLine so it can
            // be compared with AllText.
            Assert.Equal(hl.AllText(), Clipboard.GetText().Replace("\r\n", Environment.NewLine));
            Priv.Call(frm, "SelectAll_Click", null, EventArgs.Empty);
            // After Select All, the picture box shows the shaded bitmap bSel. The pixel at (60,
            // 60) then differs from the unshaded reptB, which proves the shading was drawn.
            Assert.Same(hl.bSel, Priv.Get<PictureBox>(frm, "picReport").Image);
            Assert.NotEqual(modReport.reptB.GetPixel(60, 60), hl.bSel.GetPixel(60, 60));
            Assert.Equal(hl.AllText(), hl.SelectedToText());
            Assert.Contains("Douglas-fir", hl.AllText());
            // A new report clears the selection.
            Priv.Call(frm, "timRefresh_Tick", null, EventArgs.Empty);
            Assert.Equal("", hl.SelectedToText());
        }
    }

    [Fact]
    public void SavesTextCsvAndPdf()
    {
        using (var frm = TableForm())
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(dir);
            modReport.WriteReport(Path.Combine(dir, "r.txt"), "txt");
            modReport.WriteReport(Path.Combine(dir, "r.csv"), "csv");
            modReport.WriteReport(Path.Combine(dir, "r.pdf"), "pdf");
            string[] txt = File.ReadAllLines(Path.Combine(dir, "r.txt"));
            string[] csv = File.ReadAllLines(Path.Combine(dir, "r.csv"));
            // The text file holds one line per report row.
            Assert.Equal(modReport.repRows.Length, txt.Length);
            Assert.Contains("Species:\tDouglas-fir", txt);
            // Substring(6) skips "Date:" and the comma after it, so the Date value must start with
            // a quote in the CSV.
            Assert.StartsWith("\"", csv.First(l => l.StartsWith("Date:")).Substring(6));
            // The last CSV line is the last row's cells joined by commas with no quoting.
            Assert.Equal(string.Join(",", modReport.repRows.Last().Text), csv.Last());
            string pdf = File.ReadAllText(Path.Combine(dir, "r.pdf"));
            Assert.StartsWith("%PDF", pdf);
            // The page count is reptB.Height divided by 1056, rounded up: a height of 2000 gives
            // (2000 + 1055) / 1056 = 2. The lookahead keeps "/Type /Pages" from being counted.
            Assert.Equal((modReport.reptB.Height + 1055) / 1056, System.Text.RegularExpressions.Regex.Matches(pdf, @"/Type\s*/Page(?!s)").Count);
        }
    }

    [Fact]
    public void PrintPaginatesEveryRowOnce()
    {
        using (var frm = TableForm())
        {
            var lstAge = Priv.Get<CheckedListBox>(frm, "lstAge");
            // Clicking each unchecked age turns it on, which lengthens the table past one printed
            // page. The second loop clicks the same items again so later tests see the shared
            // ranges unchanged.
            var turnedOn = Enumerable.Range(0, lstAge.Items.Count).Where(i => !lstAge.GetItemChecked(i)).ToArray();
            foreach (int i in turnedOn)
            {
                Priv.Call(frm, "lstAxis_MouseClick", lstAge, new MouseEventArgs(MouseButtons.Left, 1, 5, lstAge.GetItemRectangle(i).Top + 2, 0));
            }
            Priv.Call(frm, "timRefresh_Tick", null, EventArgs.Empty);
            var prn = Priv.Get<PrintDocument>(frm, "prnTable");
            var preview = new PreviewPrintController();
            prn.PrintController = preview;
            prn.Print();
            // PaperSize.Height is in hundredths of an inch. A height of 1100 gives (1100 - 150) *
            // 10 = 9500 report units per page.
            int heightLot = (prn.PrinterSettings.DefaultPageSettings.PaperSize.Height - 150) * 10;
            var last = modReport.repRows.Last();
            // The last row's bottom, divided by the page height with integer division, plus one
            // gives the number of pages.
            Assert.Equal((last.Top + last.Height) / heightLot + 1, preview.GetPreviewPageInfo().Length);
            Assert.True(preview.GetPreviewPageInfo().Length > 1);
            // The title row, half an inch down, lands there on the page image (100 dots an inch).
            var page = (System.Drawing.Bitmap)preview.GetPreviewPageInfo()[0].Image;
            Assert.Contains(Enumerable.Range(0, 300 * 30), i => page.GetPixel(40 + i % 300, 50 + i / 300).R < 100);
            // Both print counters are back at zero after Print, so a later print starts again at
            // the first row and the top of the page.
            Assert.Equal(0, modPrint.PrinterRow);
            Assert.Equal(0, modPrint.PrinterAreaTop);
            // Each page starts at the first row whose Top is past the pages before it.
            var g = System.Drawing.Graphics.FromImage(new System.Drawing.Bitmap(10, 10));
            // Calling PrintReport directly for one page returns the index of the first row that
            // the next page will print.
            int next = modPrint.PrintReport(g, heightLot, 0, 0, 0, "Report");
            Assert.True(modReport.repRows[next].Top >= heightLot && modReport.repRows[next - 1].Top < heightLot);
            foreach (int i in turnedOn)
            {
                Priv.Call(frm, "lstAxis_MouseClick", lstAge, new MouseEventArgs(MouseButtons.Left, 1, 5, lstAge.GetItemRectangle(i).Top + 2, 0));
            }
        }
    }

    [Fact]
    public void PreviewWindowComesBackWhereItWasClosed()
    {
        // Load on a fresh clsWindowPP keeps the dialog's StartPosition, because nothing has been
        // saved yet. After Save, Load on a new dialog sets the saved Location and Size.
        var pp = new modPrint.clsWindowPP();
        var frm = new PrintPreviewDialog();
        var before = frm.StartPosition;
        pp.Load(ref frm);
        Assert.Equal(before, frm.StartPosition);
        frm.Location = new System.Drawing.Point(40, 50);
        frm.Size = new System.Drawing.Size(500, 400);
        pp.Save(ref frm);
        var again = new PrintPreviewDialog();
        pp.Load(ref again);
        Assert.Equal(new System.Drawing.Point(40, 50), again.Location);
        Assert.Equal(new System.Drawing.Size(500, 400), again.Size);
    }

    [Fact]
    public void BatchShowsTwentyRowsAndSavesAll()
    {
        using (var frm = TableForm())
        {
            // The batch file has 25 rows, ages 11 to 35. The third row (i == 3) has an empty
            // height, so its output cell Data[2, 2] is NaN. The first index of Data is the column
            // and the second is the row.
            Priv.Get<ComboBox>(frm, "cmbMethod").SelectedIndex = 0;
            string file = Path.GetTempFileName();
            File.WriteAllLines(file, new[] { "Age,Height" }.Concat(Enumerable.Range(1, 25).Select(i => (10 + i) + "," + (i == 3 ? "" : (5 + i / 2.0).ToString()))));
            Priv.Call(frm, "OpenBatchFile", file);
            var batch = modColumns.cBatch.cFiles[modColumns.cBatch.curFileID];
            Assert.Equal(2, Priv.Get<TabControl>(frm, "tabsMain").SelectedIndex);
            // Opening the file switches to tab 2, and only the first 20 rows are computed, marked
            // by OutputPartial.
            Assert.True(batch.OutputPartial);
            Assert.Equal(20, batch.Results.Data.GetLength(1));
            Assert.True(double.IsNaN(batch.Results.Data[2, 2]));
            Priv.Get<TabControl>(frm, "tabsMain").SelectedIndex = 0;
            // The first batch row is age 11, height 5 + 1 / 2.0 = 5.5. The interactive result for
            // those inputs must equal the batch output in column 2, row 0.
            Priv.Get<TextBox>(frm, "txtVar2").Text = "11";
            Priv.Get<TextBox>(frm, "txtVar1").Text = "5.5";
            Priv.Call(frm, "timRefresh_Tick", null, EventArgs.Empty);
            Assert.Equal(Priv.Get<TextBox>(frm, "txtOut1").Text, batch.Results.Data[2, 0].ToString("0.00"));
            Priv.Get<TabControl>(frm, "tabsMain").SelectedIndex = 2;
            // MakeFullReport computes all 25 rows and clears OutputPartial. The last report row
            // starts with age 10 + 25 = 35.
            Priv.Call(frm, "MakeFullReport");
            Assert.False(batch.OutputPartial);
            Assert.Equal(25, batch.Results.Data.GetLength(1));
            Assert.Equal("35.0", modReport.repRows.Last().Text[0]);
        }
    }
}
