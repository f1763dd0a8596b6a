using System.Drawing;
using System.Windows.Forms;

namespace Plotsy {
	public partial class frmPLOTSY {
		private Button _butNewGraphType;
		private ToolStripButton _tsbPageSetup;
		private ToolStripMenuItem _tsmEditStyles;
		private Label _lblOverlay;
		private GroupBox _grpRun;
		private GroupBox _grpGraph;
		private ToolStripButton _tsbEditStyles;
		private ContextMenuStrip _mnuDataSource;
		private ToolStripMenuItem _tscRenameDataSourceDescription;
		private ToolStripMenuItem _tscDeleteDataSource;
		private ToolStripMenuItem _tscViewDataSource;
		private ListBox _lstGraphTemplate;
		private ContextMenuStrip _mnuGraphTemplate;
		private ToolStripMenuItem _tscDeleteGraphTemplate;
		private ToolStripMenuItem _tscEditGraphType;
		private ToolStripMenuItem _tscNewGraphTemplate;
		private ToolStripMenuItem _tscSaveGraphTemplate;
		private ToolStripMenuItem _tsmSaveGraphTemplate;
		private ToolStripMenuItem _tscSeries;
		private ToolStripMenuItem _tsmSeries;
		private Button _butSeries;
		private ToolStripButton _tsbSeries;
		private Button _butEditGraphType;
		private Label _lblInfo;
		private ToolStripMenuItem _tscThemes;
		private ToolStripMenuItem _tsmThemes;
		private ToolStripButton _tsbThemes;
		private Button _butThemes;
		private ToolStripMenuItem _tsmOpenDataSource;
		private ToolStripMenuItem _tsmOpenGraphTemplate;
		private ToolStripMenuItem _GraphFromClipboardToolStripMenuItem;
		private ToolStripMenuItem _tsmImportData;
		private ToolStripMenuItem _tsmMonitorFolder;
		private Panel _Panel1;
		private ToolStripMenuItem _tscOpenGraphTemplate;
		private ToolStripButton _tsbMonitorFolder;
		private ToolStripMenuItem _tscOpenDataSource;
		private ToolStripMenuItem _tscImportData;
		private ToolStripButton _tsbImportData;
		private ToolStripMenuItem _tsmSaveScreenLayoutDefaults;
		private Timer _timStart;

		private ListBox lstDataSource;
		private Panel pnlLeft;
		private ToolStripMenuItem tsmEditGraphType, tsmNewGraphType, tsmViewDataSource, tsmPrintGraph, tsmPrintPreview, tsmSaveGraph, tsmExportGraph, tsmExportData, tsmCopy;
		private ToolStripButton tsbEditGraphType, tsbNewGraphType, tsbViewDataSource, tsbPrint, tsbPrintPreview, tsbSaveGraph, tsbCopy;
		private ToolStripComboBox cmbLayout;
		private System.Drawing.Printing.PrintDocument prnGraph;

		private static ToolStripMenuItem Item(string text, System.EventHandler click = null, object tag = null) {
			var item = new ToolStripMenuItem(text) { Tag = tag };
			if (click != null) {
				item.Click += click;
			}
			return item;
		}

		private static ToolStripButton Tool(string text, System.EventHandler click = null) {
			var button = new ToolStripButton(text);
			if (click != null) {
				button.Click += click;
			}
			return button;
		}

		private void InitializeComponent() {
			this.tsmOpenDataSource = Item("Open &data source...", null, 1);
			this.tsmOpenGraphTemplate = Item("Open graph &template...", null, 2);
			this.tsmImportData = Item("&Import data...");
			this.tsmMonitorFolder = Item("&Monitor folder...");
			this.tsmSaveGraph = Item("&Save graph...", this.tsmSaveGraph_Click);
			this.tsmSaveGraphTemplate = Item("Save graph te&mplate...");
			this.tsmExportGraph = Item("&Export graph...", this.tsmExportGraph_Click);
			this.tsmExportData = Item("Export d&ata...", this.tsmExportData_Click);
			this.tsmPrintGraph = Item("&Print...", this.tsmPrintGraph_Click);
			this.tsmPrintPreview = Item("Print pre&view...", this.tsmPrintPreview_Click);
			this.tsmSaveScreenLayoutDefaults = Item("Save screen &layout defaults...");
			var mnuFile = Item("&File");
			mnuFile.DropDownItems.AddRange(new ToolStripItem[] { this.tsmOpenDataSource, this.tsmOpenGraphTemplate, this.tsmImportData, this.tsmMonitorFolder, new ToolStripSeparator(), this.tsmSaveGraph, this.tsmSaveGraphTemplate, this.tsmExportGraph, this.tsmExportData, new ToolStripSeparator(), this.tsmPrintGraph, this.tsmPrintPreview, new ToolStripSeparator(), this.tsmSaveScreenLayoutDefaults });
			this.tsmCopy = Item("&Copy", this.tsmCopy_Click);
			this.tsmEditStyles = Item("Edit &styles...");
			var mnuEdit = Item("&Edit");
			mnuEdit.DropDownItems.AddRange(new ToolStripItem[] { this.tsmCopy, this.tsmEditStyles });
			this.tsmNewGraphType = Item("&New template", this.cmdGraphTypeNew_Click);
			this.tsmEditGraphType = Item("&Edit template...", this.EditGraphTemplate);
			this.tsmSeries = Item("&Series...");
			this.tsmThemes = Item("&Themes...");
			var mnuGraph = Item("&Graph");
			mnuGraph.DropDownItems.AddRange(new ToolStripItem[] { this.tsmNewGraphType, this.tsmEditGraphType, this.tsmSeries, this.tsmThemes });
			this.tsmViewDataSource = Item("&View data", this.cmdViewData_Click);
			var mnuData = Item("&Data");
			mnuData.DropDownItems.Add(this.tsmViewDataSource);
			var menu = new MenuStrip();
			menu.Items.AddRange(new ToolStripItem[] { mnuFile, mnuEdit, mnuGraph, mnuData });

			this.tsbImportData = Tool("Import");
			this.tsbMonitorFolder = Tool("Monitor");
			this.tsbSaveGraph = Tool("Save", this.tsmSaveGraph_Click);
			this.tsbPrint = Tool("Print", this.tsmPrintGraph_Click);
			this.tsbPrintPreview = Tool("Preview", this.tsmPrintPreview_Click);
			this.tsbPageSetup = Tool("Page setup");
			this.tsbCopy = Tool("Copy", this.tsmCopy_Click);
			this.tsbEditStyles = Tool("Styles");
			this.tsbNewGraphType = Tool("New", this.cmdGraphTypeNew_Click);
			this.tsbEditGraphType = Tool("Edit", this.EditGraphTemplate);
			this.tsbSeries = Tool("Series");
			this.tsbThemes = Tool("Themes");
			this.tsbViewDataSource = Tool("View data", this.cmdViewData_Click);
			this.cmbLayout = new ToolStripComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
			this.cmbLayout.SelectedIndexChanged += this.cmbLayout_SelectedIndexChanged;
			var tools = new ToolStrip();
			tools.Items.AddRange(new ToolStripItem[] { this.tsbImportData, this.tsbMonitorFolder, this.tsbSaveGraph, this.tsbPrint, this.tsbPrintPreview, this.tsbPageSetup, this.tsbCopy, new ToolStripSeparator(), this.tsbNewGraphType, this.tsbEditGraphType, this.tsbSeries, this.tsbThemes, this.tsbEditStyles, this.tsbViewDataSource, new ToolStripSeparator(), new ToolStripLabel("Layout"), this.cmbLayout });

			this.tscOpenDataSource = Item("&Open data source...", null, 1);
			this.tscImportData = Item("&Import data...");
			this.tscViewDataSource = Item("&View data");
			this.tscRenameDataSourceDescription = Item("&Rename...");
			this.tscDeleteDataSource = Item("&Delete");
			this.mnuDataSource = new ContextMenuStrip();
			this.mnuDataSource.Items.AddRange(new ToolStripItem[] { this.tscOpenDataSource, this.tscImportData, this.tscViewDataSource, this.tscRenameDataSourceDescription, this.tscDeleteDataSource });
			this.tscOpenGraphTemplate = Item("&Open graph template...", null, 2);
			this.tscNewGraphTemplate = Item("&New template");
			this.tscEditGraphType = Item("&Edit...");
			this.tscSeries = Item("&Series...");
			this.tscThemes = Item("&Themes...");
			this.tscSaveGraphTemplate = Item("Sa&ve...");
			this.tscDeleteGraphTemplate = Item("&Delete");
			this.mnuGraphTemplate = new ContextMenuStrip();
			this.mnuGraphTemplate.Items.AddRange(new ToolStripItem[] { this.tscOpenGraphTemplate, this.tscNewGraphTemplate, this.tscEditGraphType, this.tscSeries, this.tscThemes, this.tscSaveGraphTemplate, this.tscDeleteGraphTemplate });

			this.lstDataSource = new ListBox { Dock = DockStyle.Fill, ContextMenuStrip = this.mnuDataSource, IntegralHeight = false };
			this.lstDataSource.SelectedIndexChanged += this.lstDataSource_SelectedIndexChanged;
			this.grpRun = new GroupBox { Text = "Data sources", Dock = DockStyle.Top, Height = 220 };
			this.grpRun.Controls.Add(this.lstDataSource);
			this.lstGraphTemplate = new ListBox { Dock = DockStyle.Fill, ContextMenuStrip = this.mnuGraphTemplate, DrawMode = DrawMode.OwnerDrawFixed, IntegralHeight = false };
			this.butNewGraphType = new Button { Text = "New", Location = new Point(5, 5), Width = 70 };
			this.butEditGraphType = new Button { Text = "Edit", Location = new Point(80, 5), Width = 70 };
			this.butSeries = new Button { Text = "Series", Location = new Point(155, 5), Width = 70 };
			this.butThemes = new Button { Text = "Themes", Location = new Point(155, 5), Width = 70, Visible = false };
			var pnlButtons = new Panel { Dock = DockStyle.Bottom, Height = 35 };
			pnlButtons.Controls.AddRange(new Control[] { this.butNewGraphType, this.butEditGraphType, this.butSeries, this.butThemes });
			this.grpGraph = new GroupBox { Text = "Graph templates", Dock = DockStyle.Fill };
			this.grpGraph.Controls.AddRange(new Control[] { this.lstGraphTemplate, pnlButtons });
			this.pnlLeft = new Panel { Dock = DockStyle.Left, Width = 240 };
			this.pnlLeft.Controls.AddRange(new Control[] { this.grpGraph, this.grpRun });

			this.Panel1 = new Panel { Dock = DockStyle.Fill, BackColor = Color.White };
			this.Panel1.Paint += this.Panel1_Paint;
			this.Panel1.Resize += (s, e) => this.Panel1.Invalidate();
			this.prnGraph = new System.Drawing.Printing.PrintDocument { DocumentName = "Graph" };
			this.prnGraph.PrintPage += this.prnGraph_PrintPage;
			this.timStart = new Timer { Interval = 100, Enabled = true };

			this.ClientSize = new Size(1040, 640);
			this.Controls.AddRange(new Control[] { this.Panel1, new Splitter { Dock = DockStyle.Left }, this.pnlLeft, tools, menu });
			this.MainMenuStrip = menu;
			this.Text = modPLOTSY.ProgName;
		}
	}
}
