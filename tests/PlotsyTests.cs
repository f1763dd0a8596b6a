/*
 * Tests the graph window frmPLOTSY by calling its private handlers directly and answering its
 * prompts through the AskText, AskPick and AskDialog delegates instead of real dialogs. modPLOTSY
 * keeps its settings path, graph list and styles in static fields. So before each test the
 * constructor points pathUser at a new temporary folder and empties Graph, and the assembly
 * attribute in Helpers stops tests from running in parallel. Each test starts from run1.gph, a
 * small data file with one graph template.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Plotsy;
using Xunit;

public class PlotsyTests
{
    readonly string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
    readonly string run1;

    public PlotsyTests()
    {
        Directory.CreateDirectory(dir);
        modPLOTSY.pathUser = dir;
        modPLOTSY.Graph = new modPLOTSY.clsGraph[0];
        run1 = Path.Combine(dir, "run1.gph");
        // The file holds a description line, tab-separated column names, three rows of numbers,
        // and a [Graph] section naming the template, its X column, its Y columns and its theme.
        File.WriteAllText(run1, "Run 1\nAge\tHeight\tDiameter\n0\t0\t0\n10\t4\t5\n20\t9\t12\n[Graph]\nName=HD\nXCol=Age\nYCols=Height\tDiameter\nTheme=1\n");
    }

    // The form as Program starts it, after its start timer's tick.
    static frmPLOTSY NewForm()
    {
        var frm = new frmPLOTSY();
        frm.Show();
        Priv.Call(frm, "timStart_Tick", null, EventArgs.Empty);
        return frm;
    }

    // Opens a graph file as tsOpenGraph_Click does with the graph filter.
    static void Open(frmPLOTSY frm, string file)
    {
        // The data source is added to lstDataSource first; RefreshGraph then shows the template at
        // the index that LoadGraphTemplate returns.
        modPLOTSY.LoadDataSource(modPLOTSY.GetDataSource(file, Priv.Get<ListBox>(frm, "lstDataSource"), null));
        Priv.Call(frm, "RefreshGraph", modPLOTSY.LoadGraphTemplate(file));
    }

    /// <summary>
    /// dynamic is used because menu items and controls share no base type that has Enabled.
    /// </summary>
    static bool Enabled(frmPLOTSY frm, string name) => ((dynamic)Priv.Get(frm, name)).Enabled;

    static Bitmap Paint(frmPLOTSY frm)
    {
        var bmp = new Bitmap(600, 400);
        using (var g = Graphics.FromImage(bmp))
        {
            // Calling the paint handler with a bitmap's Graphics lets the test inspect the drawing
            // pixel by pixel.
            Priv.Call(frm, "Panel1_Paint", null, new PaintEventArgs(g, new Rectangle(0, 0, 600, 400)));
        }
        return bmp;
    }

    /// <summary>
    /// Looks for an exact ARGB match over every pixel, 240000 of them for the 600 by 400 bitmaps
    /// here, so blended edge colours do not count.
    /// </summary>
    static bool Has(Bitmap bmp, Color c) => Enumerable.Range(0, bmp.Width * bmp.Height).Any(i => bmp.GetPixel(i % bmp.Width, i / bmp.Width).ToArgb() == c.ToArgb());

    // Answers the next modal window (a message) by closing it.
    static void CloseNextMessage()
    {
        // A modal message runs its own message loop on this thread, and that loop still delivers
        // this Windows Forms timer's ticks. So the timer must be started before the call that
        // shows the message; it stops once it has closed one modal form.
        var t = new Timer { Interval = 100 };
        t.Tick += (s, e) =>
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
            {
                t.Stop();
                f.Close();
            }
        };
        t.Start();
    }

    [Fact]
    public void StartShowsListsWithSelectionCommandsDisabled()
    {
        using (var frm = NewForm())
        {
            Assert.Empty(Priv.Get<ListBox>(frm, "lstDataSource").Items);
            foreach (string name in new[] { "tsmPrintGraph", "tsmSaveGraph", "tsmCopy", "butNewGraphType", "tscViewDataSource", "tscSaveGraphTemplate", "tsmSeries", "tsmThemes" })
            {
                Assert.False(Enabled(frm, name), name);
            }
            Assert.True(Enabled(frm, "tsmOpenDataSource"));
        }
    }

    [Fact]
    public void OpenLoadsSourceAndTemplateOnceAndRefusesMissingFiles()
    {
        using (var frm = NewForm())
        {
            Open(frm, run1);
            Open(frm, run1);
            var lst = Priv.Get<ListBox>(frm, "lstDataSource");
            var src = (modPLOTSY.clsDataSource)Assert.Single(lst.Items);
            Assert.Equal("Run 1", src.Description);
            Assert.Equal(new[] { "Age", "Height", "Diameter" }, src.ColNames);
            Assert.Equal(new[] { 20.0, 9, 12 }, src.Rows[2]);
            // Two graphs after opening twice: the one present after start and the one from
            // run1.gph. So the second open added neither a second template nor a second source.
            Assert.Equal(2, modPLOTSY.Graph.Length);
            Assert.Equal(new[] { "Height", "Diameter" }, modPLOTSY.Graph[1].YCols);
            Assert.True(Enabled(frm, "tsmPrintGraph"));
            // Each of the next two calls is expected to show a message, which would block the test
            // without this.
            CloseNextMessage();
            Assert.Null(modPLOTSY.GetDataSource(Path.Combine(dir, "none.tdt"), lst, null));
            CloseNextMessage();
            // A text holding only a description is refused, and the list is left as it was.
            Assert.Null(modPLOTSY.GetDataSource(run1, lst, "Only a description\n"));
            Assert.Single(lst.Items);
            // A missing template file gives -1, and no message is expected.
            Assert.Equal(-1, modPLOTSY.LoadGraphTemplate(Path.Combine(dir, "none.grt")));
        }
    }

    [Fact]
    public void GraphTakesThemeOrStyleColoursAndButtonsFollowSelection()
    {
        using (var frm = NewForm())
        {
            Open(frm, run1);
            Bitmap themed = Paint(frm);
            // Theme 1 from the file draws in dark green instead of the first style colour; once
            // defThemeColID is set to -1, the style colours return.
            Assert.True(Has(themed, Color.DarkGreen));
            Assert.False(Has(themed, modPLOTSY.Styles[0]));
            Assert.True(Priv.Get<Button>(frm, "butThemes").Visible);
            modPLOTSY.Graph[0].defThemeColID = -1;
            Priv.Call(frm, "RefreshGraph", 0);
            Assert.True(Has(Paint(frm), modPLOTSY.Styles[0]));
            Assert.True(Priv.Get<Button>(frm, "butSeries").Visible);
            Assert.False(Enabled(frm, "tsmThemes"));
            // Saving or deleting a template needs no data source.
            Priv.Get<ListBox>(frm, "lstDataSource").SelectedIndex = -1;
            Assert.True(Enabled(frm, "tscSaveGraphTemplate"));
            Assert.True(Enabled(frm, "tscDeleteGraphTemplate"));
            Assert.False(Enabled(frm, "tsmPrintGraph"));
            // A list entry past the end of Graph enables nothing and draws nothing.
            var lstGraphTemplate = Priv.Get<ListBox>(frm, "lstGraphTemplate");
            Priv.Get<ListBox>(frm, "lstDataSource").SelectedIndex = 0;
            // Items.Add returns the new index, so the extra entry is selected at once.
            lstGraphTemplate.SelectedIndex = lstGraphTemplate.Items.Add("extra");
            Assert.False(Enabled(frm, "tsmEditGraphType"));
            // Painting with that entry selected must not throw.
            Paint(frm);
        }
    }

    [Fact]
    public void DataSourceViewRenameImportDelete()
    {
        using (var frm = NewForm())
        {
            Open(frm, run1);
            var lst = Priv.Get<ListBox>(frm, "lstDataSource");
            // Every text prompt answers with the value it offers plus " renamed".
            frm.AskText = (prompt, value) => value + " renamed";
            Priv.Call(frm, "tscRenameRunDescription_Click", null, EventArgs.Empty);
            Assert.Equal("Run 1 renamed", lst.Items[0].ToString());
            Priv.Call(frm, "cmdViewData_Click", null, EventArgs.Empty);
            // The data view window is found by its caption, which is the new description.
            Form view = Application.OpenForms.Cast<Form>().Single(f => f.Text == "Run 1 renamed");
            var grid = (DataGridView)view.Controls[0];
            Assert.True(grid.ReadOnly);
            // Three rows match the three data rows of run1, so the grid shows no empty row for new
            // entries.
            Assert.Equal(3, grid.Rows.Count);
            view.Close();
            string csv = Path.Combine(dir, "plot7.csv");
            File.WriteAllText(csv, "X,Y\n1,2\n3,4\n");
            // The dialog hook fills in the file name and returns true, as if OK were pressed.
            frm.AskDialog = d => { ((OpenFileDialog)d).FileName = csv; return true; };
            Priv.Call(frm, "tsmImportData_Click", null, EventArgs.Empty);
            var imported = (modPLOTSY.clsDataSource)lst.SelectedItem;
            // The imported source is named after its file, without the extension, and becomes the
            // selected item.
            Assert.Equal("plot7", imported.Description);
            Assert.Equal(new[] { 3.0, 4 }, imported.Rows[1]);
            // Deleting the selected import leaves only Run 1.
            Priv.Call(frm, "tscDeleteRunData_Click", null, EventArgs.Empty);
            Assert.Single(lst.Items);
        }
    }

    [Fact]
    public void MonitorFolderLoadsNewAndChangedFilesUntilStopped()
    {
        using (var frm = NewForm())
        {
            string watched = Path.Combine(dir, "watched");
            Directory.CreateDirectory(watched);
            frm.AskDialog = d => { ((FolderBrowserDialog)d).SelectedPath = watched; return true; };
            Priv.Call(frm, "tsmMonitorFolder_Click", null, EventArgs.Empty);
            Assert.True(Priv.Get<ToolStripMenuItem>(frm, "tsmMonitorFolder").Checked);
            var lst = Priv.Get<ListBox>(frm, "lstDataSource");
            string file = Path.Combine(watched, "live.tdt");
            File.WriteAllText(file, "Live\nA\tB\n1\t2\n");
            // Waits up to 100 times 50 ms, five seconds in all, pumping messages so the form can
            // handle the change; the loop ends as soon as the file is listed.
            for (int i = 0; i < 100 && lst.Items.Count == 0; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(50); }
            Assert.Equal("Live", Assert.Single(lst.Items).ToString());
            // Rewriting the same file replaces its entry instead of adding a new one.
            File.WriteAllText(file, "Live again\nA\tB\n1\t2\n3\t4\n");
            for (int i = 0; i < 100 && lst.Items[0].ToString() == "Live"; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(50); }
            Assert.Equal(2, ((modPLOTSY.clsDataSource)Assert.Single(lst.Items)).Rows.Length);
            // A second click turns monitoring off.
            Priv.Call(frm, "tsmMonitorFolder_Click", null, EventArgs.Empty);
            Assert.False(Priv.Get<ToolStripMenuItem>(frm, "tsmMonitorFolder").Checked);
        }
    }

    [Fact]
    public void TemplateNewEditSeriesThemesStylesSaveDelete()
    {
        using (var frm = NewForm())
        {
            Open(frm, run1);
            var g0 = modPLOTSY.Graph[0];
            frm.AskText = (prompt, value) => "Mine";
            // Each pick is answered according to the picker's title; the asserts below give what
            // the form makes of those answers.
            frm.AskPick = (title, items, chosen, several) => title == "X column" ? new[] { 1 } : title == "Theme" ? new[] { 3 } : title == "Series" ? new[] { 0, 2 } : new[] { 1 };
            Priv.Call(frm, "cmdGraphTypeNew_Click", null, EventArgs.Empty);
            var g = modPLOTSY.Graph[1];
            Assert.Equal(1, Priv.Get<ListBox>(frm, "lstGraphTemplate").SelectedIndex);
            Assert.Equal(("Mine", "Height", 2), (g.name, g.XCol, g.defThemeColID));
            Assert.Equal(new[] { "Height", "Diameter" }, g.YCols);
            Priv.Call(frm, "tscSeries_Click", null, EventArgs.Empty);
            Assert.Equal(new[] { "Age", "Diameter" }, g.YCols);
            frm.AskPick = (title, items, chosen, several) => new[] { 1 };
            // From here on, every pick answers 1.
            Priv.Call(frm, "tscThemes_Click", null, EventArgs.Empty);
            Assert.Equal(1, g.defThemeColID);
            frm.AskDialog = d => { ((ColorDialog)d).Color = Color.Olive; return true; };
            Priv.Call(frm, "tsmEditStyles_Click", null, EventArgs.Empty);
            // Editing styles changes entry 1 of the static Styles array.
            Assert.Equal(Color.Olive, modPLOTSY.Styles[1]);
            string grt = Path.Combine(dir, "mine.grt");
            frm.AskDialog = d => { ((SaveFileDialog)d).FileName = grt; return true; };
            Priv.Call(frm, "tsmSaveGraphTemplate_Click", null, EventArgs.Empty);
            // Loading the saved template back must give the same name, X column, theme and series.
            int loaded = modPLOTSY.LoadGraphTemplate(grt);
            var back = modPLOTSY.Graph[loaded];
            Assert.Equal((g.name, g.XCol, g.defThemeColID, string.Join("|", g.YCols)), (back.name, back.XCol, back.defThemeColID, string.Join("|", back.YCols)));
            var lstGraph = Priv.Get<ListBox>(frm, "lstGraphTemplate");
            Priv.Call(frm, "RefreshGraph", 1);
            // A right click two pixels below the top of item 0 selects that item through the mouse
            // handler.
            Priv.Call(frm, "lstGraphTemplate_MouseDown", null, new MouseEventArgs(MouseButtons.Right, 1, 5, lstGraph.GetItemRectangle(0).Top + 2, 0));
            Assert.Equal(0, lstGraph.SelectedIndex);
            Priv.Call(frm, "tsmGraphTempDelete_Click", null, EventArgs.Empty);
            // g0 was the selected template, so it is the one removed, and two of the three
            // templates remain.
            Assert.DoesNotContain(g0, modPLOTSY.Graph);
            Assert.Equal(2, lstGraph.Items.Count);
            // Styles outlives the test, so entry 1 is set to red here instead of the olive chosen
            // above.
            modPLOTSY.Styles[1] = Color.Red;
        }
    }

    [Fact]
    public void PrintPreviewFollowsPageSetup()
    {
        using (var frm = NewForm())
        {
            Open(frm, run1);
            var prn = Priv.Get<PrintDocument>(frm, "prnGraph");
            // Landscape is switched on through the page setup hook. The preview controller renders
            // pages to images instead of sending them to a printer.
            frm.AskDialog = d => { ((PageSetupDialog)d).PageSettings.Landscape = true; return true; };
            Priv.Call(frm, "tsPageSetup_Click", null, EventArgs.Empty);
            var preview = new PreviewPrintController();
            prn.PrintController = preview;
            Rectangle printed = Rectangle.Empty;
            // Added after the form's own handler, this keeps the printed page's margins; landscape
            // makes them wider than tall.
            prn.PrintPage += (s, e) => printed = e.MarginBounds;
            prn.Print();
            var page = (Bitmap)Assert.Single(preview.GetPreviewPageInfo()).Image;
            Assert.True(printed.Width > printed.Height);
            Assert.True(Has(page, Color.DarkGreen));
        }
    }

    [Fact]
    public void SaveGraphExportAndCopy()
    {
        using (var frm = NewForm())
        {
            Open(frm, run1);
            string gph = Path.Combine(dir, "saved.gph"), png = Path.Combine(dir, "g.png"), csv = Path.Combine(dir, "d.csv");
            // FileDialog is the base of both open and save dialogs, so one hook serves each
            // handler.
            foreach (var (file, handler) in new[] { (gph, "tsmSaveGraph_Click"), (png, "tsmExportGraph_Click"), (csv, "tsmExportData_Click") })
            {
                frm.AskDialog = d => { ((FileDialog)d).FileName = file; return true; };
                Priv.Call(frm, handler, null, EventArgs.Empty);
            }
            // A fresh form reopens the saved file, which must bring back both the data and the
            // template.
            using (var again = NewForm())
            {
                Open(again, gph);
                var src = (modPLOTSY.clsDataSource)Priv.Get<ListBox>(again, "lstDataSource").SelectedItem;
                Assert.Equal(("Run 1", 3), (src.Description, src.Rows.Length));
                Assert.Equal("HD", modPLOTSY.Graph.Last().name);
                Assert.True(Has(Paint(again), Color.DarkGreen));
            }
            using (var img = Image.FromFile(png))
            {
                // The exported image has the size of the graph panel.
                Assert.Equal(Priv.Get<Panel>(frm, "Panel1").Size, img.Size);
            }
            // Exported data is comma-separated with a header line, and whole numbers are written
            // without decimals.
            Assert.Equal(new[] { "Age,Height,Diameter", "0,0,0", "10,4,5", "20,9,12" }, File.ReadAllLines(csv));
            Priv.Call(frm, "tsmCopy_Click", null, EventArgs.Empty);
            // Copy puts tab-separated text, headed by the column names, on the clipboard.
            Assert.StartsWith("Age\tHeight\tDiameter", Clipboard.GetText());
        }
    }

    [Fact]
    public void LayoutIsSavedReplacedAndOfferedAtNextStart()
    {
        using (var frm = NewForm())
        {
            frm.Size = new Size(700, 500);
            frm.AskText = (prompt, value) => value;
            // The prompt answers with the name it offers, so both saves use the same name. The
            // second save replaces the first, leaving one line in the file.
            Priv.Call(frm, "tsmSaveScreenLayoutDefaults_Click", null, EventArgs.Empty);
            frm.Size = new Size(800, 560);
            Priv.Call(frm, "tsmSaveScreenLayoutDefaults_Click", null, EventArgs.Empty);
            Assert.Single(File.ReadAllLines(Path.Combine(dir, "layouts.txt")));
        }
        using (var frm = NewForm())
        {
            var cmb = Priv.Get<ToolStripComboBox>(frm, "cmbLayout");
            // The next start lists that one layout, named Default, and applies its size.
            Assert.Equal("Default", Assert.Single(cmb.Items));
            Assert.Equal(new Size(800, 560), frm.Size);
            frm.Size = new Size(640, 480);
            Priv.Get<Panel>(frm, "pnlLeft").Width = 300;
            frm.AskText = (prompt, value) => "Small";
            Priv.Call(frm, "tsmSaveScreenLayoutDefaults_Click", null, EventArgs.Empty);
            Assert.Equal(2, cmb.Items.Count);
            Priv.Get<Panel>(frm, "pnlLeft").Width = 200;
            // Choosing the second layout restores its panel width; choosing the first restores its
            // window size.
            cmb.SelectedIndex = 1;
            Assert.Equal(300, Priv.Get<Panel>(frm, "pnlLeft").Width);
            cmb.SelectedIndex = 0;
            Assert.Equal(new Size(800, 560), frm.Size);
        }
    }
}
