using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Plotsy {
	public static class modPLOTSY {
		public const string ProgName = "PLOTSY";
		public static string pathUser = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Plotsy");

		/// <summary>
		/// A data source: line 1 of its text is the description, line 2 the column names, then
		/// rows of numbers, all tab-separated.
		/// </summary>
		public class clsDataSource {
			public string FileName;
			public string Description;
			public string[] Lines = new string[0];
			public string[] ColNames = new string[0];
			public double[][] Rows = new double[0][];

			public override string ToString() {
				return this.Description;
			}

			public int ColIndex(string name) {
				return Array.IndexOf(this.ColNames, name);
			}
		}

		public class clsGraph {
			public string name;
			public string XCol;
			public string[] YCols = new string[0];
			// The theme whose colours the series take, or -1 for the styles' colours.
			public int defThemeColID = -1;
		}

		public class clsTheme {
			public string name;
			public Color[] colors;
		}

		public class clsLayout {
			public string name;
			public int width;
			public int height;
			public int listWidth;
		}

		public static clsGraph[] Graph = new clsGraph[0];
		public static clsTheme[] Themes = {
			new clsTheme { name = "Ocean", colors = new[] { Color.Navy, Color.DodgerBlue, Color.Teal, Color.SkyBlue } },
			new clsTheme { name = "Forest", colors = new[] { Color.DarkGreen, Color.OliveDrab, Color.SaddleBrown, Color.YellowGreen } },
			new clsTheme { name = "Sunset", colors = new[] { Color.DarkRed, Color.OrangeRed, Color.Orange, Color.Goldenrod } },
		};
		public static Color[] Styles = { Color.Blue, Color.Red, Color.Green, Color.Magenta, Color.DarkOrange, Color.Black };
		public static clsLayout[] Layouts = new clsLayout[0];

		/// <summary>
		/// Reads a data source from file (or from text in its place, up to a [Graph] line). The
		/// source already listed for that file is refreshed, else a new one is listed; either is
		/// selected. Null, after a message, when the file is missing or has no data.
		/// </summary>
		public static clsDataSource GetDataSource(string file, ListBox lst, string text) {
			if (text == null && !File.Exists(file)) {
				MessageBox.Show("File not found: " + file, ProgName);
				return null;
			}
			string[] lines = (text ?? File.ReadAllText(file)).Replace("\r", "").Split('\n').TakeWhile(l => l != "[Graph]").Where(l => l.Trim() != "").ToArray();
			if (lines.Length < 3) {
				MessageBox.Show("No data in " + file, ProgName);
				return null;
			}
			clsDataSource src = lst.Items.Cast<clsDataSource>().FirstOrDefault(s => s.FileName == file);
			if (src == null) {
				src = new clsDataSource { FileName = file };
				lst.Items.Add(src);
			}
			src.Description = lines[0];
			src.Lines = lines;
			lst.Items[lst.Items.IndexOf(src)] = src;
			lst.SelectedItem = src;
			return src;
		}

		public static void LoadDataSource(clsDataSource src) {
			if (src == null) {
				return;
			}
			src.ColNames = src.Lines[1].Split('\t');
			src.Rows = src.Lines.Skip(2).Select(l => l.Split('\t').Select(v => ParseValue(v)).ToArray()).ToArray();
		}

		public static double ParseValue(string value) {
			double d;
			return double.TryParse(value.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : double.NaN;
		}

		/// <summary>
		/// The column names and rows, sep between values.
		/// </summary>
		public static string DataText(clsDataSource src, string sep) {
			return string.Join(sep, src.ColNames) + "\r\n" + string.Concat(src.Rows.Select(r => string.Join(sep, r.Select(v => v.ToString(CultureInfo.InvariantCulture))) + "\r\n"));
		}

		/// <summary>
		/// Reads a template (the part after [Graph] in a graph file) and adds it. Returns its
		/// index, or -1 when the file has no template.
		/// </summary>
		public static int LoadGraphTemplate(string file) {
			if (!File.Exists(file)) {
				return -1;
			}
			string[] lines = File.ReadAllLines(file);
			int start = Array.IndexOf(lines, "[Graph]") + 1;
			var g = new clsGraph();
			foreach (string line in lines.Skip(start)) {
				int eq = line.IndexOf('=');
				string value = eq > 0 ? line.Substring(eq + 1) : "";
				switch (eq > 0 ? line.Substring(0, eq) : "") {
					case "Name":
						g.name = value;
						break;
					case "XCol":
						g.XCol = value;
						break;
					case "YCols":
						g.YCols = value.Split(new[] { '\t' }, StringSplitOptions.RemoveEmptyEntries);
						break;
					case "Theme":
						g.defThemeColID = int.Parse(value);
						break;
				}
			}
			if (g.name == null || g.XCol == null) {
				return -1;
			}
			Graph = Graph.Concat(new[] { g }).ToArray();
			return Graph.Length - 1;
		}

		public static string GraphTemplateText(clsGraph g) {
			return "Name=" + g.name + "\r\nXCol=" + g.XCol + "\r\nYCols=" + string.Join("\t", g.YCols) + "\r\nTheme=" + g.defThemeColID + "\r\n";
		}

		public static void LoadLayouts() {
			string file = Path.Combine(pathUser, "layouts.txt");
			Layouts = !File.Exists(file) ? new clsLayout[0] : File.ReadAllLines(file).Select(l => l.Split('\t')).Where(f => f.Length == 4).Select(f => new clsLayout { name = f[0], width = int.Parse(f[1]), height = int.Parse(f[2]), listWidth = int.Parse(f[3]) }).ToArray();
		}

		public static void SaveLayouts() {
			File.WriteAllLines(Path.Combine(pathUser, "layouts.txt"), Layouts.Select(l => l.name + "\t" + l.width + "\t" + l.height + "\t" + l.listWidth));
		}

		/// <summary>
		/// Draws a template's series against its X column from a source: axes with their least and
		/// greatest values, a line a series, the legend and the title.
		/// </summary>
		public static void DrawGraph(Graphics gr, Rectangle bounds, clsDataSource src, clsGraph g) {
			gr.FillRectangle(Brushes.White, bounds);
			int x = src.ColIndex(g.XCol);
			int[] ys = g.YCols.Select(src.ColIndex).Where(i => i >= 0).ToArray();
			var font = SystemFonts.DefaultFont;
			gr.DrawString(g.name + " - " + src.Description, font, Brushes.Black, bounds.Left + 10, bounds.Top + 5);
			var plot = new Rectangle(bounds.Left + 60, bounds.Top + 30, bounds.Width - 200, bounds.Height - 70);
			double[] xs = x < 0 ? new double[0] : src.Rows.Where(r => x < r.Length).Select(r => r[x]).Where(v => !double.IsNaN(v)).ToArray();
			double[] all = src.Rows.SelectMany(r => ys.Where(i => i < r.Length).Select(i => r[i])).Where(v => !double.IsNaN(v)).ToArray();
			if (xs.Length == 0 || all.Length == 0 || plot.Width < 10 || plot.Height < 10) {
				return;
			}
			double xMin = xs.Min(), xMax = xs.Max(), yMin = all.Min(), yMax = all.Max();
			double xSpan = xMax > xMin ? xMax - xMin : 1.0, ySpan = yMax > yMin ? yMax - yMin : 1.0;
			gr.DrawRectangle(Pens.Black, plot);
			gr.DrawString(yMax.ToString("G4"), font, Brushes.Black, bounds.Left + 5, plot.Top - 6);
			gr.DrawString(yMin.ToString("G4"), font, Brushes.Black, bounds.Left + 5, plot.Bottom - 6);
			gr.DrawString(xMin.ToString("G4"), font, Brushes.Black, plot.Left, plot.Bottom + 3);
			gr.DrawString(xMax.ToString("G4"), font, Brushes.Black, plot.Right - 30, plot.Bottom + 3);
			gr.DrawString(g.XCol, font, Brushes.Black, plot.Left + plot.Width / 2 - 20, plot.Bottom + 3);
			Color[] colors = g.defThemeColID >= 0 ? Themes[g.defThemeColID].colors : Styles;
			for (int s = 0; s < ys.Length; s++) {
				PointF[] points = src.Rows.Where(r => ys[s] < r.Length && x < r.Length && !double.IsNaN(r[x]) && !double.IsNaN(r[ys[s]]))
					.Select(r => new PointF((float)(plot.Left + (r[x] - xMin) / xSpan * plot.Width), (float)(plot.Bottom - (r[ys[s]] - yMin) / ySpan * plot.Height))).ToArray();
				using (var pen = new Pen(colors[s % colors.Length], 2f)) {
					if (points.Length > 1) {
						gr.DrawLines(pen, points);
					}
					int ly = plot.Top + 10 + s * 18;
					gr.DrawLine(pen, plot.Right + 10, ly + 7, plot.Right + 35, ly + 7);
					gr.DrawString(src.ColNames[ys[s]], font, Brushes.Black, plot.Right + 40, ly);
				}
			}
		}
	}
}
