/*
 * Runs the main window of a plotting program: a list of loaded data sources, a list of graph
 * templates, and a panel that draws the selected source with the selected template through
 * modPLOTSY.DrawGraph. State is shared through modPLOTSY's static arrays Graph, Layouts, Themes
 * and Styles, and position n in lstGraphTemplate is meant to match Graph[n]. Command handlers
 * change those arrays or the selected objects, then call RefreshGraph, EnableButtons or
 * Panel1.Invalidate so the lists, button states and drawing follow. Questions to the user go
 * through the AskText, AskPick and AskDialog delegates, and a one-shot timer loads saved window
 * layouts once the form is running.
 */
namespace Plotsy {
	public partial class frmPLOTSY : global::System.Windows.Forms.Form {
		/// <summary>
		/// The setter detaches cmdGraphTypeNew_Click from the old button and attaches it to the new
		/// one. Replacing the control therefore moves the handler with it, rather than leaving it
		/// on a discarded control or wiring it twice.
		/// </summary>
		internal virtual global::System.Windows.Forms.Button butNewGraphType {
			get { return this._butNewGraphType; }
			// The Synchronized attribute makes the setter lock on the form instance, so two
			// assignments cannot interleave their unhook and hook steps.
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set {
				// The delegate is built once and used for both -= and +=. Removal works because
				// delegates for the same method on the same target compare equal.
				global::System.EventHandler obj = this.cmdGraphTypeNew_Click;
				if (this._butNewGraphType != null) {
					this._butNewGraphType.Click -= obj;
				}

				this._butNewGraphType = value;
				if (this._butNewGraphType != null) {
					this._butNewGraphType.Click += obj;
				}
			}
		}

		/// <summary>
		/// Uses the same unhook-then-hook pattern as butNewGraphType, here for the page setup
		/// button.
		/// </summary>
		internal virtual global::System.Windows.Forms.ToolStripButton tsbPageSetup {
			get { return this._tsbPageSetup; }
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set {
				global::System.EventHandler obj = this.tsPageSetup_Click;
				if (this._tsbPageSetup != null) {
					this._tsbPageSetup.Click -= obj;
				}

				this._tsbPageSetup = value;
				if (this._tsbPageSetup != null) {
					this._tsbPageSetup.Click += obj;
				}
			}
		}

		/// <summary>
		/// tsmEditStyles and tsbEditStyles both route to tsmEditStyles_Click, so the menu item and
		/// the toolbar button do the same thing.
		/// </summary>
		internal virtual global::System.Windows.Forms.ToolStripMenuItem tsmEditStyles {
			get { return this._tsmEditStyles; }
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set {
				global::System.EventHandler obj = this.tsmEditStyles_Click;
				if (this._tsmEditStyles != null) {
					this._tsmEditStyles.Click -= obj;
				}

				this._tsmEditStyles = value;
				if (this._tsmEditStyles != null) {
					this._tsmEditStyles.Click += obj;
				}
			}
		}

		/// <summary>
		/// Plain wrappers like this one carry no handler, so the setter only stores the control.
		/// </summary>
		internal virtual global::System.Windows.Forms.Label lblOverlay {
			get { return this._lblOverlay; }
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set { this._lblOverlay = value; }
		}

		internal virtual global::System.Windows.Forms.GroupBox grpRun {
			get { return this._grpRun; }
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set { this._grpRun = value; }
		}

		internal virtual global::System.Windows.Forms.GroupBox grpGraph {
			get { return this._grpGraph; }
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set { this._grpGraph = value; }
		}

		internal virtual global::System.Windows.Forms.ToolStripButton tsbEditStyles {
			get { return this._tsbEditStyles; }
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set {
				global::System.EventHandler obj = this.tsmEditStyles_Click;
				if (this._tsbEditStyles != null) {
					this._tsbEditStyles.Click -= obj;
				}

				this._tsbEditStyles = value;
				if (this._tsbEditStyles != null) {
					this._tsbEditStyles.Click += obj;
				}
			}
		}

		internal virtual global::System.Windows.Forms.ContextMenuStrip mnuDataSource {
			get { return this._mnuDataSource; }
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set { this._mnuDataSource = value; }
		}

		/// <summary>
		/// The rename, delete and view items of the data source context menu call handlers that act
		/// on lstDataSource's selected item. EnableButtons turns these items off when nothing is
		/// selected.
		/// </summary>
		internal virtual global::System.Windows.Forms.ToolStripMenuItem tscRenameDataSourceDescription {
			get { return this._tscRenameDataSourceDescription; }
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set {
				global::System.EventHandler obj = this.tscRenameRunDescription_Click;
				if (this._tscRenameDataSourceDescription != null) {
					this._tscRenameDataSourceDescription.Click -= obj;
				}

				this._tscRenameDataSourceDescription = value;
				if (this._tscRenameDataSourceDescription != null) {
					this._tscRenameDataSourceDescription.Click += obj;
				}
			}
		}

		internal virtual global::System.Windows.Forms.ToolStripMenuItem tscDeleteDataSource {
			get { return this._tscDeleteDataSource; }
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set {
				global::System.EventHandler obj = this.tscDeleteRunData_Click;
				if (this._tscDeleteDataSource != null) {
					this._tscDeleteDataSource.Click -= obj;
				}

				this._tscDeleteDataSource = value;
				if (this._tscDeleteDataSource != null) {
					this._tscDeleteDataSource.Click += obj;
				}
			}
		}

		internal virtual global::System.Windows.Forms.ToolStripMenuItem tscViewDataSource {
			get { return this._tscViewDataSource; }
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set {
				global::System.EventHandler obj = this.cmdViewData_Click;
				if (this._tscViewDataSource != null) {
					this._tscViewDataSource.Click -= obj;
				}

				this._tscViewDataSource = value;
				if (this._tscViewDataSource != null) {
					this._tscViewDataSource.Click += obj;
				}
			}
		}

		/// <summary>
		/// The template list hooks four events. A double click opens the editor, mouse down handles
		/// right-click selection, a selection change refreshes the buttons and the drawing, and
		/// DrawItem paints each row from Graph.
		/// </summary>
		internal virtual global::System.Windows.Forms.ListBox lstGraphTemplate {
			get { return this._lstGraphTemplate; }
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set {
				// All four delegates are unhooked from the old list before any is hooked to the
				// new one, so a list assigned twice never ends up with doubled handlers.
				global::System.EventHandler obj = this.EditGraphTemplate;
				global::System.Windows.Forms.MouseEventHandler obj2 = this.lstGraphTemplate_MouseDown;
				global::System.EventHandler obj3 = this.lstGraphTemplate_SelectedIndexChanged;
				global::System.Windows.Forms.DrawItemEventHandler obj4 = this.lstGraphTemplate_DrawItem;
				if (this._lstGraphTemplate != null) {
					this._lstGraphTemplate.DoubleClick -= obj;
					this._lstGraphTemplate.MouseDown -= obj2;
					this._lstGraphTemplate.SelectedIndexChanged -= obj3;
					this._lstGraphTemplate.DrawItem -= obj4;
				}

				this._lstGraphTemplate = value;
				if (this._lstGraphTemplate != null) {
					this._lstGraphTemplate.DoubleClick += obj;
					this._lstGraphTemplate.MouseDown += obj2;
					this._lstGraphTemplate.SelectedIndexChanged += obj3;
					this._lstGraphTemplate.DrawItem += obj4;
				}
			}
		}

		internal virtual global::System.Windows.Forms.ContextMenuStrip mnuGraphTemplate {
			get { return this._mnuGraphTemplate; }
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set { this._mnuGraphTemplate = value; }
		}

		/// <summary>
		/// The delete, edit, new and save items of the template context menu each go to a handler
		/// that works on the selected template.
		/// </summary>
		internal virtual global::System.Windows.Forms.ToolStripMenuItem tscDeleteGraphTemplate {
			get { return this._tscDeleteGraphTemplate; }
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set {
				global::System.EventHandler obj = this.tsmGraphTempDelete_Click;
				if (this._tscDeleteGraphTemplate != null) {
					this._tscDeleteGraphTemplate.Click -= obj;
				}

				this._tscDeleteGraphTemplate = value;
				if (this._tscDeleteGraphTemplate != null) {
					this._tscDeleteGraphTemplate.Click += obj;
				}
			}
		}

		/// <summary>
		/// EditGraphTemplate is shared by this menu item, by butEditGraphType and by a double click
		/// on lstGraphTemplate.
		/// </summary>
		internal virtual global::System.Windows.Forms.ToolStripMenuItem tscEditGraphType {
			get { return this._tscEditGraphType; }
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set {
				global::System.EventHandler obj = this.EditGraphTemplate;
				if (this._tscEditGraphType != null) {
					this._tscEditGraphType.Click -= obj;
				}

				this._tscEditGraphType = value;
				if (this._tscEditGraphType != null) {
					this._tscEditGraphType.Click += obj;
				}
			}
		}

		internal virtual global::System.Windows.Forms.ToolStripMenuItem tscNewGraphTemplate {
			get { return this._tscNewGraphTemplate; }
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set {
				global::System.EventHandler obj = this.cmdGraphTypeNew_Click;
				if (this._tscNewGraphTemplate != null) {
					this._tscNewGraphTemplate.Click -= obj;
				}

				this._tscNewGraphTemplate = value;
				if (this._tscNewGraphTemplate != null) {
					this._tscNewGraphTemplate.Click += obj;
				}
			}
		}

		internal virtual global::System.Windows.Forms.ToolStripMenuItem tscSaveGraphTemplate {
			get { return this._tscSaveGraphTemplate; }
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set {
				global::System.EventHandler obj = this.tsmSaveGraphTemplate_Click;
				if (this._tscSaveGraphTemplate != null) {
					this._tscSaveGraphTemplate.Click -= obj;
				}

				this._tscSaveGraphTemplate = value;
				if (this._tscSaveGraphTemplate != null) {
					this._tscSaveGraphTemplate.Click += obj;
				}
			}
		}

		/// <summary>
		/// tsmSaveGraphTemplate and tscSaveGraphTemplate share tsmSaveGraphTemplate_Click.
		/// </summary>
		internal virtual global::System.Windows.Forms.ToolStripMenuItem tsmSaveGraphTemplate {
			get { return this._tsmSaveGraphTemplate; }
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set {
				global::System.EventHandler obj = this.tsmSaveGraphTemplate_Click;
				if (this._tsmSaveGraphTemplate != null) {
					this._tsmSaveGraphTemplate.Click -= obj;
				}

				this._tsmSaveGraphTemplate = value;
				if (this._tsmSaveGraphTemplate != null) {
					this._tsmSaveGraphTemplate.Click += obj;
				}
			}
		}

		/// <summary>
		/// Four controls (tscSeries, tsmSeries, butSeries and tsbSeries) send their clicks to
		/// tscSeries_Click, and EnableButtons enables all four together.
		/// </summary>
		internal virtual global::System.Windows.Forms.ToolStripMenuItem tscSeries {
			get { return this._tscSeries; }
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set {
				global::System.EventHandler obj = this.tscSeries_Click;
				if (this._tscSeries != null) {
					this._tscSeries.Click -= obj;
				}

				this._tscSeries = value;
				if (this._tscSeries != null) {
					this._tscSeries.Click += obj;
				}
			}
		}

		internal virtual global::System.Windows.Forms.ToolStripMenuItem tsmSeries {
			get { return this._tsmSeries; }
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set {
				global::System.EventHandler obj = this.tscSeries_Click;
				if (this._tsmSeries != null) {
					this._tsmSeries.Click -= obj;
				}

				this._tsmSeries = value;
				if (this._tsmSeries != null) {
					this._tsmSeries.Click += obj;
				}
			}
		}

		internal virtual global::System.Windows.Forms.Button butSeries {
			get { return this._butSeries; }
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set {
				global::System.EventHandler obj = this.tscSeries_Click;
				if (this._butSeries != null) {
					this._butSeries.Click -= obj;
				}

				this._butSeries = value;
				if (this._butSeries != null) {
					this._butSeries.Click += obj;
				}
			}
		}

		internal virtual global::System.Windows.Forms.ToolStripButton tsbSeries {
			get { return this._tsbSeries; }
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set {
				global::System.EventHandler obj = this.tscSeries_Click;
				if (this._tsbSeries != null) {
					this._tsbSeries.Click -= obj;
				}

				this._tsbSeries = value;
				if (this._tsbSeries != null) {
					this._tsbSeries.Click += obj;
				}
			}
		}

		internal virtual global::System.Windows.Forms.Button butEditGraphType {
			get { return this._butEditGraphType; }
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set {
				global::System.EventHandler obj = this.EditGraphTemplate;
				if (this._butEditGraphType != null) {
					this._butEditGraphType.Click -= obj;
				}

				this._butEditGraphType = value;
				if (this._butEditGraphType != null) {
					this._butEditGraphType.Click += obj;
				}
			}
		}

		internal virtual global::System.Windows.Forms.Label lblInfo {
			get { return this._lblInfo; }
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set { this._lblInfo = value; }
		}

		/// <summary>
		/// The four theme controls all go to tscThemes_Click. EnableButtons enables them only when
		/// the selected template has a theme column, meaning defThemeColID is other than -1.
		/// </summary>
		internal virtual global::System.Windows.Forms.ToolStripMenuItem tscThemes {
			get { return this._tscThemes; }
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set {
				global::System.EventHandler obj = this.tscThemes_Click;
				if (this._tscThemes != null) {
					this._tscThemes.Click -= obj;
				}

				this._tscThemes = value;
				if (this._tscThemes != null) {
					this._tscThemes.Click += obj;
				}
			}
		}

		internal virtual global::System.Windows.Forms.ToolStripMenuItem tsmThemes {
			get { return this._tsmThemes; }
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set {
				global::System.EventHandler obj = this.tscThemes_Click;
				if (this._tsmThemes != null) {
					this._tsmThemes.Click -= obj;
				}

				this._tsmThemes = value;
				if (this._tsmThemes != null) {
					this._tsmThemes.Click += obj;
				}
			}
		}

		internal virtual global::System.Windows.Forms.ToolStripButton tsbThemes {
			get { return this._tsbThemes; }
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set {
				global::System.EventHandler obj = this.tscThemes_Click;
				if (this._tsbThemes != null) {
					this._tsbThemes.Click -= obj;
				}

				this._tsbThemes = value;
				if (this._tsbThemes != null) {
					this._tsbThemes.Click += obj;
				}
			}
		}

		internal virtual global::System.Windows.Forms.Button butThemes {
			get { return this._butThemes; }
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set {
				global::System.EventHandler obj = this.tscThemes_Click;
				if (this._butThemes != null) {
					this._butThemes.Click -= obj;
				}

				this._butThemes = value;
				if (this._butThemes != null) {
					this._butThemes.Click += obj;
				}
			}
		}

		/// <summary>
		/// The four open items share tsOpenGraph_Click, which reads the sender's Tag to choose the
		/// file type the dialog starts on.
		/// </summary>
		internal virtual global::System.Windows.Forms.ToolStripMenuItem tsmOpenDataSource {
			get { return this._tsmOpenDataSource; }
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set {
				global::System.EventHandler obj = this.tsOpenGraph_Click;
				if (this._tsmOpenDataSource != null) {
					this._tsmOpenDataSource.Click -= obj;
				}

				this._tsmOpenDataSource = value;
				if (this._tsmOpenDataSource != null) {
					this._tsmOpenDataSource.Click += obj;
				}
			}
		}

		internal virtual global::System.Windows.Forms.ToolStripMenuItem tsmOpenGraphTemplate {
			get { return this._tsmOpenGraphTemplate; }
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set {
				global::System.EventHandler obj = this.tsOpenGraph_Click;
				if (this._tsmOpenGraphTemplate != null) {
					this._tsmOpenGraphTemplate.Click -= obj;
				}

				this._tsmOpenGraphTemplate = value;
				if (this._tsmOpenGraphTemplate != null) {
					this._tsmOpenGraphTemplate.Click += obj;
				}
			}
		}

		/// <summary>
		/// This wrapper hooks no click handler.
		/// </summary>
		internal virtual global::System.Windows.Forms.ToolStripMenuItem GraphFromClipboardToolStripMenuItem {
			get { return this._GraphFromClipboardToolStripMenuItem; }
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set { this._GraphFromClipboardToolStripMenuItem = value; }
		}

		/// <summary>
		/// Import from the menu bar, the context menu and the toolbar all reaches
		/// tsmImportData_Click.
		/// </summary>
		internal virtual global::System.Windows.Forms.ToolStripMenuItem tsmImportData {
			get { return this._tsmImportData; }
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set {
				global::System.EventHandler obj = this.tsmImportData_Click;
				if (this._tsmImportData != null) {
					this._tsmImportData.Click -= obj;
				}

				this._tsmImportData = value;
				if (this._tsmImportData != null) {
					this._tsmImportData.Click += obj;
				}
			}
		}

		/// <summary>
		/// tsmMonitorFolder and tsbMonitorFolder both toggle folder monitoring, and the handler
		/// sets both Checked states to match.
		/// </summary>
		internal virtual global::System.Windows.Forms.ToolStripMenuItem tsmMonitorFolder {
			get { return this._tsmMonitorFolder; }
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set {
				global::System.EventHandler obj = this.tsmMonitorFolder_Click;
				if (this._tsmMonitorFolder != null) {
					this._tsmMonitorFolder.Click -= obj;
				}

				this._tsmMonitorFolder = value;
				if (this._tsmMonitorFolder != null) {
					this._tsmMonitorFolder.Click += obj;
				}
			}
		}

		internal virtual global::System.Windows.Forms.Panel Panel1 {
			get { return this._Panel1; }
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set { this._Panel1 = value; }
		}

		internal virtual global::System.Windows.Forms.ToolStripMenuItem tscOpenGraphTemplate {
			get { return this._tscOpenGraphTemplate; }
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set {
				global::System.EventHandler obj = this.tsOpenGraph_Click;
				if (this._tscOpenGraphTemplate != null) {
					this._tscOpenGraphTemplate.Click -= obj;
				}

				this._tscOpenGraphTemplate = value;
				if (this._tscOpenGraphTemplate != null) {
					this._tscOpenGraphTemplate.Click += obj;
				}
			}
		}

		internal virtual global::System.Windows.Forms.ToolStripButton tsbMonitorFolder {
			get { return this._tsbMonitorFolder; }
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set {
				global::System.EventHandler obj = this.tsmMonitorFolder_Click;
				if (this._tsbMonitorFolder != null) {
					this._tsbMonitorFolder.Click -= obj;
				}

				this._tsbMonitorFolder = value;
				if (this._tsbMonitorFolder != null) {
					this._tsbMonitorFolder.Click += obj;
				}
			}
		}

		internal virtual global::System.Windows.Forms.ToolStripMenuItem tscOpenDataSource {
			get { return this._tscOpenDataSource; }
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set {
				global::System.EventHandler obj = this.tsOpenGraph_Click;
				if (this._tscOpenDataSource != null) {
					this._tscOpenDataSource.Click -= obj;
				}

				this._tscOpenDataSource = value;
				if (this._tscOpenDataSource != null) {
					this._tscOpenDataSource.Click += obj;
				}
			}
		}

		internal virtual global::System.Windows.Forms.ToolStripMenuItem tscImportData {
			get { return this._tscImportData; }
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set {
				global::System.EventHandler obj = this.tsmImportData_Click;
				if (this._tscImportData != null) {
					this._tscImportData.Click -= obj;
				}

				this._tscImportData = value;
				if (this._tscImportData != null) {
					this._tscImportData.Click += obj;
				}
			}
		}

		internal virtual global::System.Windows.Forms.ToolStripButton tsbImportData {
			get { return this._tsbImportData; }
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set {
				global::System.EventHandler obj = this.tsmImportData_Click;
				if (this._tsbImportData != null) {
					this._tsbImportData.Click -= obj;
				}

				this._tsbImportData = value;
				if (this._tsbImportData != null) {
					this._tsbImportData.Click += obj;
				}
			}
		}

		internal virtual global::System.Windows.Forms.ToolStripMenuItem tsmSaveScreenLayoutDefaults {
			get { return this._tsmSaveScreenLayoutDefaults; }
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set {
				global::System.EventHandler obj = this.tsmSaveScreenLayoutDefaults_Click;
				if (this._tsmSaveScreenLayoutDefaults != null) {
					this._tsmSaveScreenLayoutDefaults.Click -= obj;
				}

				this._tsmSaveScreenLayoutDefaults = value;
				if (this._tsmSaveScreenLayoutDefaults != null) {
					this._tsmSaveScreenLayoutDefaults.Click += obj;
				}
			}
		}

		/// <summary>
		/// The start timer's Tick runs timStart_Tick, which turns the timer off on its first tick.
		/// </summary>
		internal virtual global::System.Windows.Forms.Timer timStart {
			get { return this._timStart; }
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set {
				global::System.EventHandler obj = this.timStart_Tick;
				if (this._timStart != null) {
					this._timStart.Tick -= obj;
				}

				this._timStart = value;
				if (this._timStart != null) {
					this._timStart.Tick += obj;
				}
			}
		}

		/// <summary>
		/// Opens one or more files chosen by the user and loads each one by the type filter left
		/// selected in the dialog. It then selects and draws the last template loaded.
		/// </summary>
		private void tsOpenGraph_Click(object sender, global::System.EventArgs e) {
			var dia = new global::System.Windows.Forms.OpenFileDialog();
			modPLOTSY.clsDataSource src = null;
			// Stays -1 unless a graph or template file was read, so the redraw at the end runs
			// only when something added a template.
			int iGraph = -1;

			// The order of the filters fixes the FilterIndex cases below: 1 is a graph file, 2 a
			// data source or regime file, and 3 a graph template.
			dia.Filter = "PLOTSY Graph (*.gph)|*.gph|PLOTSY Data Source / Regime (*.tdt;*.rgm)|*.tdt;*.rgm|PLOTSY Graph Template (*.grt)|*.grt";
			dia.Multiselect = true;
			string senderType = sender.GetType().ToString();
			// Menu items and toolbar buttons keep a zero-based filter position in Tag. Adding 1
			// gives the one-based FilterIndex, so a Tag of 2 opens on the template filter. Any
			// other sender starts on graph files.
			if (Microsoft.VisualBasic.CompilerServices.Operators.CompareString(senderType, "System.Windows.Forms.ToolStripMenuItem", true) == 0) {
				dia.FilterIndex = System.Convert.ToInt16(((global::System.Windows.Forms.ToolStripMenuItem)sender).Tag) + 1;
			} else if (Microsoft.VisualBasic.CompilerServices.Operators.CompareString(senderType, "System.Windows.Forms.ToolStripButton", true) == 0) {
				dia.FilterIndex = System.Convert.ToInt16(((global::System.Windows.Forms.ToolStripButton)sender).Tag) + 1;
			} else {
				dia.FilterIndex = 1;
			}

			dia.InitialDirectory = modPLOTSY.pathUser;
			try {
				if (dia.ShowDialog() == global::System.Windows.Forms.DialogResult.OK) {
					int i;
					// With Multiselect on, FileNames holds every selected file, so this loop loads
					// them in turn.
					var lastFile = dia.FileNames.Length - 1;
					for (i = 0; i <= lastFile; i++) {
						string f = dia.FileNames[i];
						// FilterIndex is read after the dialog closes, so it reflects the filter
						// the user ended on, not the one preset from Tag.
						switch (dia.FilterIndex) {
							// A graph file carries both data and a template, so the same file is
							// read first as a data source and then as a template.
							case 1:
								src = modPLOTSY.GetDataSource(f, this.lstDataSource, null);
								modPLOTSY.LoadDataSource(src);
								// When the file yields no data source, the template part of the
								// graph file is skipped.
								if (src == null) {
									break;
								}

								// Each load overwrites iGraph, so with several files only the last
								// returned index is shown.
								iGraph = modPLOTSY.LoadGraphTemplate(f);
								break;
							case 2:
								src = modPLOTSY.GetDataSource(f, this.lstDataSource, null);
								modPLOTSY.LoadDataSource(src);
								break;
							case 3:
								iGraph = modPLOTSY.LoadGraphTemplate(f);
								break;
						}
					}
				}
			} finally {
				// The dialog is disposed even when a loader throws.
				dia.Dispose();
			}
			// RefreshGraph runs once, after the dialog is disposed, even when many files were
			// opened.
			if (iGraph > -1) {
				RefreshGraph(iGraph);
			}
		}

		/// <summary>
		/// Sets Enabled, and for the series and theme buttons also Visible, according to which data
		/// source and template are selected. Commands that need both follow flgEnable, while the
		/// others test only the list they depend on.
		/// </summary>
		private void EnableButtons() {
			// Both selections are needed, and the template index must lie within Graph, because
			// the list can hold a row that Graph no longer has. The non-short-circuit & evaluates
			// all three parts.
			bool flgEnable = this.lstDataSource.SelectedIndex > -1 & this.lstGraphTemplate.SelectedIndex > -1 & this.lstGraphTemplate.SelectedIndex <= modPLOTSY.Graph.GetUpperBound(0);
			// Both flags start equal to flgEnable, so without a full selection the theme and
			// series commands are off.
			bool flgHasThemes = flgEnable;
			bool flgSeries = flgEnable;
			if (flgEnable) {
				// Theme commands need a theme column on the template; -1 means there is none.
				flgHasThemes = modPLOTSY.Graph[this.lstGraphTemplate.SelectedIndex].defThemeColID != -1;
				flgSeries = true;
			}

			this.tsmEditGraphType.Enabled = flgEnable;
			this.tsbEditGraphType.Enabled = flgEnable;
			this.butEditGraphType.Enabled = flgEnable;
			this.tscEditGraphType.Enabled = flgEnable;
			this.tsmSeries.Enabled = flgSeries;
			this.tscSeries.Enabled = flgSeries;
			this.butSeries.Enabled = flgSeries;
			this.tsbSeries.Enabled = flgSeries;
			this.tsmThemes.Enabled = flgHasThemes;
			this.tscThemes.Enabled = flgHasThemes;
			this.butThemes.Enabled = flgHasThemes;
			this.tsbThemes.Enabled = flgHasThemes;
			// The series and theme buttons share a place, and exactly one is visible for a
			// selected template. With no selection, or one past the end of Graph, their
			// visibility is left as it was.
			if (this.lstGraphTemplate.SelectedIndex != -1 & this.lstGraphTemplate.SelectedIndex <= modPLOTSY.Graph.GetUpperBound(0)) {
				// A defThemeColID of -1 shows butSeries, and any other value shows butThemes.
				this.butSeries.Visible = modPLOTSY.Graph[this.lstGraphTemplate.SelectedIndex].defThemeColID == -1;
				this.butThemes.Visible = modPLOTSY.Graph[this.lstGraphTemplate.SelectedIndex].defThemeColID != -1;
			}

			// Template commands need only a template selection, not a data source.
			this.tscDeleteGraphTemplate.Enabled = this.lstGraphTemplate.SelectedIndex > -1;
			this.tscSaveGraphTemplate.Enabled = this.lstGraphTemplate.SelectedIndex > -1;
			this.tsmSaveGraphTemplate.Enabled = this.lstGraphTemplate.SelectedIndex > -1;
			// Data source commands need only a data source selection.
			this.tscViewDataSource.Enabled = this.lstDataSource.SelectedIndex > -1;
			this.tscDeleteDataSource.Enabled = this.lstDataSource.SelectedIndex > -1;
			this.tscRenameDataSourceDescription.Enabled = this.lstDataSource.SelectedIndex > -1;
			// Printing, saving and exporting the graph need both a source and a template, since
			// each draws or writes the pair.
			this.tsmPrintGraph.Enabled = flgEnable;
			this.tsmPrintPreview.Enabled = flgEnable;
			this.tsbPrint.Enabled = flgEnable;
			this.tsbPrintPreview.Enabled = flgEnable;
			this.tsmSaveGraph.Enabled = flgEnable;
			this.tsbSaveGraph.Enabled = flgEnable;
			this.tsmExportGraph.Enabled = flgEnable;
			this.tsmExportData.Enabled = this.lstDataSource.SelectedIndex > -1;
			this.tsmCopy.Enabled = this.lstDataSource.SelectedIndex > -1;
			this.tsbCopy.Enabled = this.lstDataSource.SelectedIndex > -1;
			// A new template is built from the selected source's columns, so it needs a data
			// source but no template.
			this.butNewGraphType.Enabled = this.lstDataSource.SelectedIndex > -1;
			this.tsbNewGraphType.Enabled = this.lstDataSource.SelectedIndex > -1;
			this.tsmNewGraphType.Enabled = this.lstDataSource.SelectedIndex > -1;
			this.tsbViewDataSource.Enabled = this.lstDataSource.SelectedIndex > -1;
			this.tsmViewDataSource.Enabled = this.lstDataSource.SelectedIndex > -1;
			this.tscNewGraphTemplate.Enabled = this.lstDataSource.SelectedIndex > -1;
		}

		/// <summary>
		/// Copies layout names into cmbLayout by position, overwriting existing entries and
		/// appending new ones. The selected index therefore stays on the same position while the
		/// names change.
		/// </summary>
		private void RefreshLayout() {
			int i;
			var lastLayout = modPLOTSY.Layouts.GetUpperBound(0);
			for (i = 0; i <= lastLayout; i++) {
				// Entries past the end of Layouts are not removed here; the list only grows or is
				// overwritten.
				if (i >= this.cmbLayout.Items.Count) {
					this.cmbLayout.Items.Add(modPLOTSY.Layouts[i].name);
				} else {
					this.cmbLayout.Items[i] = modPLOTSY.Layouts[i].name;
				}
			}

			// Picks the first layout when none is selected yet. With an empty Layouts, nothing is
			// selected.
			if (this.cmbLayout.SelectedIndex == -1 & this.cmbLayout.Items.Count > 0) {
				this.cmbLayout.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// Holds the watcher while a folder is being monitored and is null when monitoring is off.
		/// tsmMonitorFolder_Click uses this as its toggle state.
		/// </summary>
		private global::System.IO.FileSystemWatcher watcher;

		// The dialogs the commands ask through: a text (prompt, default), a choice from a list
		// (title, items, chosen, several) and a standard dialog. Tests answer in a user's place.
		internal global::System.Func<string, string, string> AskText = (prompt, value) => global::Microsoft.VisualBasic.Interaction.InputBox(prompt, modPLOTSY.ProgName, value);
		/// <summary>
		/// PickList returns null on cancel, so callers test the result before using it.
		/// </summary>
		internal global::System.Func<string, string[], int[], bool, int[]> AskPick = PickList;
		/// <summary>
		/// Only an OK result counts as true; Cancel or closing the dialog gives false.
		/// </summary>
		internal global::System.Func<global::System.Windows.Forms.CommonDialog, bool> AskDialog = d => d.ShowDialog() == global::System.Windows.Forms.DialogResult.OK;

		/// <summary>
		/// Runs InitializeComponent before anything touches the controls, then makes sure the user
		/// folder exists so the open and save dialogs that start there can find it. CreateDirectory
		/// does nothing if the folder is already there.
		/// </summary>
		public frmPLOTSY() {
			this.InitializeComponent();
			global::System.IO.Directory.CreateDirectory(modPLOTSY.pathUser);
		}

		/// <summary>
		/// A small window that lists items to choose from. Returns the chosen indices, or null
		/// when cancelled.
		/// </summary>
		private static int[] PickList(string title, string[] items, int[] chosen, bool several) {
			// The using block disposes the temporary form and its controls once a result has been
			// read.
			using (var frm = new global::System.Windows.Forms.Form { Text = title, Width = 300, Height = 360, StartPosition = global::System.Windows.Forms.FormStartPosition.CenterParent }) {
				var lst = new global::System.Windows.Forms.CheckedListBox { Dock = global::System.Windows.Forms.DockStyle.Fill, CheckOnClick = true };
				var ok = new global::System.Windows.Forms.Button { Text = "OK", Dock = global::System.Windows.Forms.DockStyle.Bottom, DialogResult = global::System.Windows.Forms.DialogResult.OK };
				// Items keep the order of the array, so a returned index n refers to items[n].
				lst.Items.AddRange(items);
				// The indices in chosen are checked before the window is shown, and each one must
				// lie within items.
				foreach (int i in chosen) {
					lst.SetItemChecked(i, true);
				}
				// For a single choice, checking one item unchecks the others. ItemCheck fires
				// before the new state is applied, so the item being checked (e.Index) is skipped
				// and left to be set.
				if (!several) {
					lst.ItemCheck += (s, e) => {
						foreach (int i in lst.CheckedIndices) {
							if (i != e.Index) {
								lst.SetItemChecked(i, false);
							}
						}
					};
				}
				frm.Controls.AddRange(new global::System.Windows.Forms.Control[] { lst, ok });
				// Enter confirms the window the same way as clicking OK.
				frm.AcceptButton = ok;
				// In single mode, OK with nothing checked counts as a cancel. In multi mode, OK
				// with nothing checked returns an empty array, which callers treat as a valid
				// choice.
				if (frm.ShowDialog() != global::System.Windows.Forms.DialogResult.OK || (!several && lst.CheckedIndices.Count == 0)) {
					return null;
				}
				// CheckedIndices is a non-generic collection, so it is cast to int before being
				// copied to an array.
				return global::System.Linq.Enumerable.ToArray(global::System.Linq.Enumerable.Cast<int>(lst.CheckedIndices));
			}
		}

		/// <summary>
		/// Null when nothing is selected in lstDataSource.
		/// </summary>
		private modPLOTSY.clsDataSource SelectedSource {
			get { return (modPLOTSY.clsDataSource)this.lstDataSource.SelectedItem; }
		}

		/// <summary>
		/// Null when nothing is selected or when the list index lies past the end of Graph. Callers
		/// can then test one value instead of repeating the bounds check.
		/// </summary>
		private modPLOTSY.clsGraph SelectedGraph {
			get { return this.lstGraphTemplate.SelectedIndex > -1 && this.lstGraphTemplate.SelectedIndex < modPLOTSY.Graph.Length ? modPLOTSY.Graph[this.lstGraphTemplate.SelectedIndex] : null; }
		}

		/// <summary>
		/// Brings lstGraphTemplate in line with Graph, selects template i and redraws.
		/// </summary>
		private void RefreshGraph(int i) {
			// Rebuilds the list from Graph so the positions match again. Clearing drops the
			// selection to -1 first.
			this.lstGraphTemplate.Items.Clear();
			this.lstGraphTemplate.Items.AddRange(modPLOTSY.Graph);
			// Min keeps the index within the new array. After deleting the last of three
			// templates, i=2 becomes Min(2, 1)=1. With Graph empty it becomes Min(0, -1)=-1, which
			// clears the selection.
			this.lstGraphTemplate.SelectedIndex = global::System.Math.Min(i, modPLOTSY.Graph.Length - 1);
			// Called directly because setting SelectedIndex raises no change event when it stays
			// at -1, and the buttons must still follow.
			this.EnableButtons();
			this.Panel1.Invalidate();
		}

		private void lstDataSource_SelectedIndexChanged(object sender, global::System.EventArgs e) {
			this.EnableButtons();
			this.Panel1.Invalidate();
		}

		private void lstGraphTemplate_SelectedIndexChanged(object sender, global::System.EventArgs e) {
			this.EnableButtons();
			this.Panel1.Invalidate();
		}

		/// <summary>
		/// Draws only when both a data source and a template are selected; otherwise the panel
		/// shows only its background.
		/// </summary>
		private void Panel1_Paint(object sender, global::System.Windows.Forms.PaintEventArgs e) {
			if (this.SelectedSource != null && this.SelectedGraph != null) {
				modPLOTSY.DrawGraph(e.Graphics, this.Panel1.ClientRectangle, this.SelectedSource, this.SelectedGraph);
			}
		}

		/// <summary>
		/// The list is owner-drawn, and each row's text comes from Graph[e.Index].name rather than
		/// from the item itself. A renamed template therefore shows its new name on the next paint.
		/// </summary>
		private void lstGraphTemplate_DrawItem(object sender, global::System.Windows.Forms.DrawItemEventArgs e) {
			e.DrawBackground();
			// DrawItem can be raised with -1 for an empty list, or with an index past Graph after
			// Graph shrinks. Those rows get only the background and focus rectangle.
			if (e.Index > -1 && e.Index < modPLOTSY.Graph.Length) {
				global::System.Windows.Forms.TextRenderer.DrawText(e.Graphics, modPLOTSY.Graph[e.Index].name, e.Font, e.Bounds, e.ForeColor, global::System.Windows.Forms.TextFormatFlags.Left);
			}
			e.DrawFocusRectangle();
		}

		private void lstGraphTemplate_MouseDown(object sender, global::System.Windows.Forms.MouseEventArgs e) {
			// A right click selects the template under the mouse before its menu opens.
			int i = this.lstGraphTemplate.IndexFromPoint(e.Location);
			// Left clicks go through the list's normal selection. A right click outside any item
			// (i = -1) keeps the current selection.
			if (e.Button == global::System.Windows.Forms.MouseButtons.Right && i > -1) {
				this.lstGraphTemplate.SelectedIndex = i;
			}
		}

		/// <summary>
		/// Creates a template from the selected data source and opens it in the editor.
		/// </summary>
		private void cmdGraphTypeNew_Click(object sender, global::System.EventArgs e) {
			modPLOTSY.clsDataSource src = this.SelectedSource;
			if (src == null) {
				return;
			}
			// The first column becomes X and all the others become Y, so columns Time, A, B give
			// XCol Time and YCols [A, B]. The name starts as the source's description.
			var g = new modPLOTSY.clsGraph { name = src.Description, XCol = src.ColNames[0], YCols = global::System.Linq.Enumerable.ToArray(global::System.Linq.Enumerable.Skip(src.ColNames, 1)) };
			// Graph is replaced by a new array one element longer, so the new template sits at the
			// end.
			modPLOTSY.Graph = global::System.Linq.Enumerable.ToArray(global::System.Linq.Enumerable.Concat(modPLOTSY.Graph, new[] { g }));
			// Selecting the last index makes the new template the one EditGraphTemplate works on.
			this.RefreshGraph(modPLOTSY.Graph.Length - 1);
			this.EditGraphTemplate(sender, e);
		}

		/// <summary>
		/// Asks for the selected template's name, X column and theme.
		/// </summary>
		private void EditGraphTemplate(object sender, global::System.EventArgs e) {
			// Both a template and a source are needed, since the column list comes from the
			// source.
			modPLOTSY.clsGraph g = this.SelectedGraph;
			if (g == null || this.SelectedSource == null) {
				return;
			}
			string name = this.AskText("Template name", g.name);
			// An empty answer ends the edit with no change; InputBox also returns an empty string
			// on Cancel.
			if (name == "") {
				return;
			}
			string[] cols = this.SelectedSource.ColNames;
			// IndexOf gives -1 when the template's X column is not in this source, and Max turns
			// that into 0, preselecting the first column.
			int[] x = this.AskPick("X column", cols, new[] { global::System.Math.Max(0, global::System.Array.IndexOf(cols, g.XCol)) }, false);
			// "(none)" is put at position 0, so a picked position p means theme p - 1 and (none)
			// means -1. A template with defThemeColID 2 preselects position 3.
			string[] themes = global::System.Linq.Enumerable.ToArray(global::System.Linq.Enumerable.Concat(new[] { "(none)" }, global::System.Linq.Enumerable.Select(modPLOTSY.Themes, t => t.name)));
			int[] theme = this.AskPick("Theme", themes, new[] { g.defThemeColID + 1 }, false);
			// The name is stored before the picks are checked, so cancelling a pick keeps the new
			// name along with the old X column or theme.
			g.name = name;
			if (x != null) {
				g.XCol = cols[x[0]];
			}
			if (theme != null) {
				// Maps the position back to an index: position 0 becomes -1 (no theme), and
				// position 3 becomes 2.
				g.defThemeColID = theme[0] - 1;
			}
			// The refresh redraws the list so the new name shows, and EnableButtons re-evaluates
			// the theme and series buttons after a theme change.
			this.RefreshGraph(this.lstGraphTemplate.SelectedIndex);
		}

		private void tsmGraphTempDelete_Click(object sender, global::System.EventArgs e) {
			int i = this.lstGraphTemplate.SelectedIndex;
			if (i > -1) {
				// Keeps every template whose position n differs from i, giving a new array one
				// element shorter.
				modPLOTSY.Graph = global::System.Linq.Enumerable.ToArray(global::System.Linq.Enumerable.Where(modPLOTSY.Graph, (g, n) => n != i));
				// RefreshGraph clamps i, so the next template moves into the selection, or the
				// previous one when the last was removed.
				this.RefreshGraph(i);
			}
		}

		/// <summary>
		/// Writes the selected template as text from modPLOTSY.GraphTemplateText to a .grt file,
		/// proposing the template name as the file name.
		/// </summary>
		private void tsmSaveGraphTemplate_Click(object sender, global::System.EventArgs e) {
			modPLOTSY.clsGraph g = this.SelectedGraph;
			var dia = new global::System.Windows.Forms.SaveFileDialog { Filter = "PLOTSY Graph Template (*.grt)|*.grt", InitialDirectory = modPLOTSY.pathUser, FileName = g.name + ".grt" };
			if (this.AskDialog(dia)) {
				// WriteAllText creates the file or overwrites an existing one.
				global::System.IO.File.WriteAllText(dia.FileName, modPLOTSY.GraphTemplateText(g));
			}
		}

		/// <summary>
		/// Lets the user check which source columns the template plots as series.
		/// </summary>
		private void tscSeries_Click(object sender, global::System.EventArgs e) {
			modPLOTSY.clsGraph g = this.SelectedGraph;
			string[] cols = this.SelectedSource.ColNames;
			// The current series are preselected by name, and names the selected source lacks map
			// to -1 and are dropped. With cols [Time, A, B] and YCols [B, Z], only position 2 is
			// checked.
			int[] picked = this.AskPick("Series", cols, global::System.Linq.Enumerable.ToArray(global::System.Linq.Enumerable.Where(global::System.Linq.Enumerable.Select(g.YCols, c => global::System.Array.IndexOf(cols, c)), i => i > -1)), true);
			if (picked != null) {
				// Picked positions are turned back into column names. A multiple choice allows an
				// empty pick, which leaves the template with no series.
				g.YCols = global::System.Linq.Enumerable.ToArray(global::System.Linq.Enumerable.Select(picked, i => cols[i]));
				this.Panel1.Invalidate();
			}
		}

		/// <summary>
		/// Chooses the theme for a template that already has one.
		/// </summary>
		private void tscThemes_Click(object sender, global::System.EventArgs e) {
			modPLOTSY.clsGraph g = this.SelectedGraph;
			// Unlike in EditGraphTemplate, this list has no (none) entry, so positions map
			// straight onto Themes and the current defThemeColID is preselected as it is.
			int[] picked = this.AskPick("Theme", global::System.Linq.Enumerable.ToArray(global::System.Linq.Enumerable.Select(modPLOTSY.Themes, t => t.name)), new[] { g.defThemeColID }, false);
			if (picked != null) {
				g.defThemeColID = picked[0];
				this.Panel1.Invalidate();
			}
		}

		/// <summary>
		/// Lets the user pick a series style and change its colour with a colour dialog.
		/// </summary>
		private void tsmEditStyles_Click(object sender, global::System.EventArgs e) {
			string[] names = new string[modPLOTSY.Styles.Length];
			for (int i = 0; i < names.Length; i++) {
				// Labels are numbered from 1, so Styles[0] shows as "Series 1 (" followed by the
				// colour's name and ")".
				names[i] = "Series " + (i + 1) + " (" + modPLOTSY.Styles[i].Name + ")";
			}
			// The first style is preselected.
			int[] picked = this.AskPick("Style", names, new[] { 0 }, false);
			if (picked != null) {
				var dia = new global::System.Windows.Forms.ColorDialog { Color = modPLOTSY.Styles[picked[0]] };
				if (this.AskDialog(dia)) {
					// The change is made in the shared Styles array, so it reaches any drawing
					// that reads Styles; the panel is then redrawn.
					modPLOTSY.Styles[picked[0]] = dia.Color;
					this.Panel1.Invalidate();
				}
			}
		}

		/// <summary>
		/// Sets the selected data source's description from the user's answer.
		/// </summary>
		private void tscRenameRunDescription_Click(object sender, global::System.EventArgs e) {
			modPLOTSY.clsDataSource src = this.SelectedSource;
			string text = this.AskText("Description", src.Description);
			if (text != "") {
				src.Description = text;
				// Writing the same object back into its slot makes the list box re-read its
				// display text, so the new description appears.
				this.lstDataSource.Items[this.lstDataSource.SelectedIndex] = src;
				this.Panel1.Invalidate();
			}
		}

		/// <summary>
		/// Removes the selected source object from lstDataSource.
		/// </summary>
		private void tscDeleteRunData_Click(object sender, global::System.EventArgs e) {
			this.lstDataSource.Items.Remove(this.SelectedSource);
			// With the selection gone, the commands that depend on it are disabled again.
			this.EnableButtons();
			this.Panel1.Invalidate();
		}

		/// <summary>
		/// Shows the selected source's columns and rows in a read-only grid, in a separate window
		/// owned by this form.
		/// </summary>
		private void cmdViewData_Click(object sender, global::System.EventArgs e) {
			modPLOTSY.clsDataSource src = this.SelectedSource;
			var grid = new global::System.Windows.Forms.DataGridView { Dock = global::System.Windows.Forms.DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false };
			foreach (string col in src.ColNames) {
				grid.Columns.Add(col, col);
			}
			foreach (double[] row in src.Rows) {
				// Each row's doubles are boxed into an object array because Rows.Add takes its
				// cells as object[]. A double[] passed directly would not spread into separate
				// cells.
				grid.Rows.Add(global::System.Linq.Enumerable.ToArray(global::System.Linq.Enumerable.Cast<object>(row)));
			}
			var frm = new global::System.Windows.Forms.Form { Text = src.Description, Width = 600, Height = 400 };
			frm.Controls.Add(grid);
			// Uses Show rather than ShowDialog, so the window stays open beside the main form.
			frm.Show(this);
		}

		/// <summary>
		/// Reads a CSV file and loads it as a data source, turning it into the tab-separated text
		/// the loader takes.
		/// </summary>
		private void tsmImportData_Click(object sender, global::System.EventArgs e) {
			var dia = new global::System.Windows.Forms.OpenFileDialog { Filter = "Comma-separated data (*.csv)|*.csv" };
			if (this.AskDialog(dia)) {
				// The file name becomes the description, the header row the column names.
				string text = global::System.IO.Path.GetFileNameWithoutExtension(dia.FileName) + "\n" + global::System.IO.File.ReadAllText(dia.FileName).Replace(",", "\t");
				// For example, run1.csv holding the lines "t,v" and "0,1" becomes the lines
				// "run1", "t\tv" and "0\t1". Unlike the open handler, this passes the built text
				// instead of null.
				modPLOTSY.LoadDataSource(modPLOTSY.GetDataSource(dia.FileName, this.lstDataSource, text));
			}
		}

		/// <summary>
		/// Toggles monitoring of a folder. A running watcher is stopped and dropped; otherwise the
		/// user picks a folder and a new watcher starts.
		/// </summary>
		private void tsmMonitorFolder_Click(object sender, global::System.EventArgs e) {
			if (this.watcher != null) {
				this.watcher.Dispose();
				this.watcher = null;
			} else {
				var dia = new global::System.Windows.Forms.FolderBrowserDialog();
				if (this.AskDialog(dia)) {
					// Only .tdt files are watched. SynchronizingObject = this makes the watcher
					// raise its events on the form's thread, so the handler may touch controls.
					this.watcher = new global::System.IO.FileSystemWatcher(dia.SelectedPath, "*.tdt") { SynchronizingObject = this };
					// A new file and a rewrite of an existing one are handled the same way.
					this.watcher.Created += this.watcher_Changed;
					this.watcher.Changed += this.watcher_Changed;
					this.watcher.EnableRaisingEvents = true;
				}
			}
			// Checked follows the watcher, so a cancelled folder dialog leaves both items
			// unchecked.
			this.tsmMonitorFolder.Checked = this.watcher != null;
			this.tsbMonitorFolder.Checked = this.watcher != null;
		}

		/// <summary>
		/// Loads a new or changed .tdt file from the watched folder and redraws the panel.
		/// </summary>
		private void watcher_Changed(object sender, global::System.IO.FileSystemEventArgs e) {
			string text;
			try {
				text = global::System.IO.File.ReadAllText(e.FullPath);
			} catch (global::System.IO.IOException) {
				// Still being written: a later event reads it.
				return;
			}
			// A file only partly written yet is left for the next event.
			if (text.Split('\n').Length > 2) {
				// Reached only when the text has at least two line breaks. "desc\nA\tB\n" splits
				// into 3 parts and loads, while "desc\nA\tB" gives 2 parts and waits.
				modPLOTSY.LoadDataSource(modPLOTSY.GetDataSource(e.FullPath, this.lstDataSource, text));
				this.Panel1.Invalidate();
			}
		}

		/// <summary>
		/// The result is ignored because the page setup dialog changes prnGraph's page settings
		/// directly, and printing and preview then use them.
		/// </summary>
		private void tsPageSetup_Click(object sender, global::System.EventArgs e) {
			this.AskDialog(new global::System.Windows.Forms.PageSetupDialog { Document = this.prnGraph });
		}

		/// <summary>
		/// Draws the same pair as the panel, fitted within the page margins, on a single page.
		/// </summary>
		private void prnGraph_PrintPage(object sender, global::System.Drawing.Printing.PrintPageEventArgs e) {
			modPLOTSY.DrawGraph(e.Graphics, e.MarginBounds, this.SelectedSource, this.SelectedGraph);
		}

		/// <summary>
		/// Prints only after the user confirms the print dialog; UseEXDialog shows the newer style
		/// of print dialog.
		/// </summary>
		private void tsmPrintGraph_Click(object sender, global::System.EventArgs e) {
			if (this.AskDialog(new global::System.Windows.Forms.PrintDialog { Document = this.prnGraph, UseEXDialog = true })) {
				this.prnGraph.Print();
			}
		}

		private void tsmPrintPreview_Click(object sender, global::System.EventArgs e) {
			// The preview dialog renders its pages through prnGraph_PrintPage and is disposed when
			// it closes.
			using (var frm = new global::System.Windows.Forms.PrintPreviewDialog { Document = this.prnGraph, Text = "Print Preview" }) {
				frm.ShowDialog(this);
			}
		}

		/// <summary>
		/// Saves the selected source and template together in one .gph file.
		/// </summary>
		private void tsmSaveGraph_Click(object sender, global::System.EventArgs e) {
			modPLOTSY.clsDataSource src = this.SelectedSource;
			var dia = new global::System.Windows.Forms.SaveFileDialog { Filter = "PLOTSY Graph (*.gph)|*.gph", InitialDirectory = modPLOTSY.pathUser };
			if (this.AskDialog(dia)) {
				// The file holds a description line, then the tab-separated data from DataText,
				// then a "[Graph]" marker line, then the template text.
				global::System.IO.File.WriteAllText(dia.FileName, src.Description + "\r\n" + modPLOTSY.DataText(src, "\t") + "[Graph]\r\n" + modPLOTSY.GraphTemplateText(this.SelectedGraph));
			}
		}

		private void tsmExportGraph_Click(object sender, global::System.EventArgs e) {
			var dia = new global::System.Windows.Forms.SaveFileDialog { Filter = "PNG image (*.png)|*.png" };
			if (this.AskDialog(dia)) {
				// The image matches the panel's current size in pixels.
				using (var bmp = new global::System.Drawing.Bitmap(this.Panel1.Width, this.Panel1.Height)) {
					// The Graphics is disposed before saving, so drawing into the bitmap is
					// finished first.
					using (var gr = global::System.Drawing.Graphics.FromImage(bmp)) {
						modPLOTSY.DrawGraph(gr, new global::System.Drawing.Rectangle(0, 0, bmp.Width, bmp.Height), this.SelectedSource, this.SelectedGraph);
					}
					bmp.Save(dia.FileName, global::System.Drawing.Imaging.ImageFormat.Png);
				}
			}
		}

		/// <summary>
		/// Writes the selected source's data with commas between the values.
		/// </summary>
		private void tsmExportData_Click(object sender, global::System.EventArgs e) {
			var dia = new global::System.Windows.Forms.SaveFileDialog { Filter = "Comma-separated data (*.csv)|*.csv" };
			if (this.AskDialog(dia)) {
				global::System.IO.File.WriteAllText(dia.FileName, modPLOTSY.DataText(this.SelectedSource, ","));
			}
		}

		/// <summary>
		/// Puts the selected source's data on the clipboard with tabs between the values.
		/// </summary>
		private void tsmCopy_Click(object sender, global::System.EventArgs e) {
			global::System.Windows.Forms.Clipboard.SetText(modPLOTSY.DataText(this.SelectedSource, "\t"));
		}

		/// <summary>
		/// Runs once after the form starts.
		/// </summary>
		private void timStart_Tick(object sender, global::System.EventArgs e) {
			// The timer is disabled first so the loading below runs a single time.
			this.timStart.Enabled = false;
			// Loads the layouts, fills the layout list, then sets the command states.
			modPLOTSY.LoadLayouts();
			this.RefreshLayout();
			this.EnableButtons();
		}

		/// <summary>
		/// Applies the chosen layout's window size and left panel width. The bounds check skips
		/// list entries that have no matching layout.
		/// </summary>
		private void cmbLayout_SelectedIndexChanged(object sender, global::System.EventArgs e) {
			if (this.cmbLayout.SelectedIndex > -1 && this.cmbLayout.SelectedIndex < modPLOTSY.Layouts.Length) {
				modPLOTSY.clsLayout layout = modPLOTSY.Layouts[this.cmbLayout.SelectedIndex];
				this.Size = new global::System.Drawing.Size(layout.width, layout.height);
				this.pnlLeft.Width = layout.listWidth;
			}
		}

		/// <summary>
		/// Stores the window's present layout under a name, replacing one of that name.
		/// </summary>
		private void tsmSaveScreenLayoutDefaults_Click(object sender, global::System.EventArgs e) {
			// Proposes "Default" as the name; an empty answer cancels.
			string name = this.AskText("Layout name", "Default");
			if (name == "") {
				return;
			}
			var layout = new modPLOTSY.clsLayout { name = name, width = this.Width, height = this.Height, listWidth = this.pnlLeft.Width };
			// Names must match exactly, including case. A match is replaced in place; otherwise
			// the layout is appended.
			int i = global::System.Array.FindIndex(modPLOTSY.Layouts, l => l.name == name);
			if (i < 0) {
				modPLOTSY.Layouts = global::System.Linq.Enumerable.ToArray(global::System.Linq.Enumerable.Concat(modPLOTSY.Layouts, new[] { layout }));
			} else {
				modPLOTSY.Layouts[i] = layout;
			}
			// The layouts are saved before the list is refreshed, so the stored layouts and the
			// list agree.
			modPLOTSY.SaveLayouts();
			this.RefreshLayout();
		}
	}
}
