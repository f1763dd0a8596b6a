namespace Plotsy {
	[Microsoft.VisualBasic.CompilerServices.OptionText]
	[global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
	public partial class frmPLOTSY : global::System.Windows.Forms.Form {
		/// <summary>
		/// This button shares cmdGraphTypeNew_Click with tscNewGraphTemplate, so both create a
		/// template the same way.
		/// </summary>
		internal virtual global::System.Windows.Forms.Button butNewGraphType {
			get { return this._butNewGraphType; }
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set {
				// Setters across this form detach the handler from the old control before
				// attaching it to the new one. Replacing a control therefore never leaves a stale
				// subscription or a double one. Setting null just detaches.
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
		/// Controls without events only store the reference, and nothing is wired here.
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

		/// <summary>
		/// The toolbar button reuses the menu item's handler, so both edit styles identically.
		/// </summary>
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

		internal virtual global::System.Windows.Forms.ToolStripMenuItem tscRenameDataSourceDescription {
			get { return this._tscRenameDataSourceDescription; }
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set {
				// The data-source rename item is wired to the run-description rename handler.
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
		/// Double-clicking a template edits it, through the same handler as the edit button and the
		/// context-menu item. Items are owner-drawn through DrawItem.
		/// </summary>
		internal virtual global::System.Windows.Forms.ListBox lstGraphTemplate {
			get { return this._lstGraphTemplate; }
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set {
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
		/// The series menu, context item, button and toolbar button all share tscSeries_Click.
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
		/// The four theme commands share tscThemes_Click. EnableButtons keeps them disabled when
		/// the template has no theme colours.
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
		/// This shares tsOpenGraph_Click with the other open commands. Its Tag must hold the filter
		/// position it should open on.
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

		internal virtual global::System.Windows.Forms.ToolStripMenuItem GraphFromClipboardToolStripMenuItem {
			get { return this._GraphFromClipboardToolStripMenuItem; }
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set { this._GraphFromClipboardToolStripMenuItem = value; }
		}

		/// <summary>
		/// The import commands in menu, context menu and toolbar share one handler.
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
		/// The menu item and toolbar button for folder monitoring share one handler.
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
		/// Replacing the timer moves the Tick subscription to the new instance, so the old one no
		/// longer raises timStart_Tick.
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
		/// A single handler serves every open command. The sender's Tag chooses which file type the
		/// dialog starts on.
		/// </summary>
		private void tsOpenGraph_Click(object sender, global::System.EventArgs e) {
			var frm = new global::System.Windows.Forms.OpenFileDialog();
			modPLOTSY.clsDataSource src;
			int iGraph = -1;
			src = null;

			frm.Filter = "PLOTSY Graph (*.gph)|*.gph|PLOTSY Data Source / Regime (*.tdt;*.rgm)|*.tdt;*.rgm|PLOTSY Graph Template (*.grt)|*.grt";
			frm.Multiselect = true;
			// The sender is matched by its exact runtime type name, ignoring case. A subclass of
			// ToolStripMenuItem or ToolStripButton, or a Button, falls through to the default
			// filter index 1.
			object sS = sender.GetType().ToString();
			if (Microsoft.VisualBasic.CompilerServices.Operators.CompareString(global::System.Convert.ToString(sS), "System.Windows.Forms.ToolStripMenuItem", true) == 0) {
				// FilterIndex is 1-based while Tag holds a zero-based filter position, so Tag 0
				// opens on the graph filter (1) and Tag 2 on the template filter (3). A null Tag
				// converts to 0 and also lands on 1, but a non-numeric Tag throws.
				frm.FilterIndex = System.Convert.ToInt16(((global::System.Windows.Forms.ToolStripMenuItem)sender).Tag) + 1;
			} else if (Microsoft.VisualBasic.CompilerServices.Operators.CompareString(global::System.Convert.ToString(sS), "System.Windows.Forms.ToolStripButton", true) == 0) {
				frm.FilterIndex = System.Convert.ToInt16(((global::System.Windows.Forms.ToolStripButton)sender).Tag) + 1;
			} else {
				frm.FilterIndex = 1;
			}

			// The dialog starts in the user path held by modPLOTSY.
			frm.InitialDirectory = modPLOTSY.pathUser;
			if (frm.ShowDialog() == global::System.Windows.Forms.DialogResult.OK) {
				{
					var withBlock = frm;
					int i;
					var _size = withBlock.FileNames.Length - 1;
					// FileNames is walked in the order the dialog returns it. With Multiselect
					// this can hold several paths, and with a single pick it holds one.
					for (i = 0; i <= _size; i++) {
						string f = withBlock.FileNames[i];
						// This switches on the filter the user had selected when the dialog
						// closed, not on the filter the dialog opened with. Changing the filter
						// inside the dialog therefore changes how every chosen file is loaded,
						// whatever its extension.
						switch (frm.FilterIndex) {
							// A graph file is read twice: first as a data source into
							// lstDataSource, then as a graph template from the same path.
							case 1:
								src = modPLOTSY.GetDataSource(f, this.lstDataSource, null);
								// LoadDataSource is called before the null test, so it must cope
								// with a null source.
								modPLOTSY.LoadDataSource(src);
								if (src == null) {
									// This break only leaves the switch. The loop goes on with the
									// next file, and the template step is skipped just for this
									// one.
									break;
								}

								// iGraph is overwritten for each file, so after a multi-file open
								// only the last loaded graph is shown.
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
			}

			// The dialog is disposed only on the normal path. An exception thrown by a loader
			// skips this line.
			frm.Dispose();
			// -1 means no graph template was loaded, either because none was chosen or because the
			// dialog was cancelled. In that case the display is left unchanged.
			if (iGraph > -1) {
				RefreshGraph(iGraph);
			}
		}

		private void EnableButtons() {
			// The upper-bound test keeps the Graph lookup below inside the array when the list
			// holds more entries than Graph. The non-short-circuit & evaluates every operand,
			// which is harmless here because none of them indexes anything.
			bool flgEnable = this.lstDataSource.SelectedIndex > -1 & this.lstGraphTemplate.SelectedIndex > -1 & this.lstGraphTemplate.SelectedIndex <= modPLOTSY.Graph.GetUpperBound(0);
			bool flgHasThemes = flgEnable;
			bool flgSeries = flgEnable;
			if (flgEnable) {
				// A template with defThemeColID of -1 has no theme colours, so the theme commands
				// stay disabled even when everything else is enabled.
				flgHasThemes = modPLOTSY.Graph[this.lstGraphTemplate.SelectedIndex].defThemeColID != -1;
				// flgSeries therefore always ends up equal to flgEnable.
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
			// selected template. With no selection their visibility is left as it was.
			if (this.lstGraphTemplate.SelectedIndex != -1) {
				this.butSeries.Visible = modPLOTSY.Graph[this.lstGraphTemplate.SelectedIndex].defThemeColID == -1;
				this.butThemes.Visible = modPLOTSY.Graph[this.lstGraphTemplate.SelectedIndex].defThemeColID != -1;
			}

			// Deleting and saving a template only needs a template selection. They do not need a
			// data source.
			this.tscDeleteGraphTemplate.Enabled = this.lstGraphTemplate.SelectedIndex > -1;
			this.tscDeleteGraphTemplate.Enabled = this.lstGraphTemplate.SelectedIndex > -1;
			this.tsmSaveGraphTemplate.Enabled = this.lstGraphTemplate.SelectedIndex > -1;
			// These data-source commands depend only on lstDataSource having a selection,
			// independent of the template list.
			this.tscViewDataSource.Enabled = this.lstDataSource.SelectedIndex > -1;
			this.tscDeleteDataSource.Enabled = this.lstDataSource.SelectedIndex > -1;
			this.tscRenameDataSourceDescription.Enabled = this.lstDataSource.SelectedIndex > -1;
			// Printing, saving and exporting a graph need both a data source and a valid template.
			this.tsmPrintGraph.Enabled = flgEnable;
			this.tsmPrintPreview.Enabled = flgEnable;
			this.tsbPrint.Enabled = flgEnable;
			this.tsbPrintPreview.Enabled = flgEnable;
			this.tsmSaveGraph.Enabled = flgEnable;
			this.tsbSaveGraph.Enabled = flgEnable;
			this.tsmExportGraph.Enabled = flgEnable;
			// Exporting and copying data need only a data source.
			this.tsmExportData.Enabled = this.lstDataSource.SelectedIndex > -1;
			this.tsmCopy.Enabled = this.lstDataSource.SelectedIndex > -1;
			this.tsbCopy.Enabled = this.lstDataSource.SelectedIndex > -1;
			// Creating a new graph template needs a data source to base it on, in the button,
			// toolbar, menu and context-menu forms alike.
			this.butNewGraphType.Enabled = this.lstDataSource.SelectedIndex > -1;
			this.tsbNewGraphType.Enabled = this.lstDataSource.SelectedIndex > -1;
			this.tsmNewGraphType.Enabled = this.lstDataSource.SelectedIndex > -1;
			this.tsbViewDataSource.Enabled = this.lstDataSource.SelectedIndex > -1;
			this.tsmViewDataSource.Enabled = this.lstDataSource.SelectedIndex > -1;
			this.tscNewGraphTemplate.Enabled = this.lstDataSource.SelectedIndex > -1;
		}

		/// <summary>
		/// Brings cmbLayout into line with Layouts by position. Existing entries are renamed in
		/// place and missing ones appended. For example, with 3 items and 5 layouts, items 0 to 2
		/// are replaced and 3 to 4 added. Extra items beyond Layouts are never removed.
		/// </summary>
		private void RefreshLayout() {
			int i;
			var _last = modPLOTSY.Layouts.GetUpperBound(0);
			for (i = 0; i <= _last; i++) {
				// An in-place write is used for existing slots so the current SelectedIndex
				// survives a refresh.
				if (i >= this.cmbLayout.Items.Count) {
					this.cmbLayout.Items.Add(modPLOTSY.Layouts[i].name);
				} else {
					this.cmbLayout.Items[i] = modPLOTSY.Layouts[i].name;
				}
			}

			// The first layout is picked only when nothing is selected and the list is non-empty,
			// so a user choice is kept.
			if (this.cmbLayout.SelectedIndex == -1 & this.cmbLayout.Items.Count > 0) {
				this.cmbLayout.SelectedIndex = 0;
			}
		}
	}
}
