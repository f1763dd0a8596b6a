namespace Plotsy {
	internal static class Program {
		[System.STAThread]
		private static void Main() {
			System.Windows.Forms.Application.EnableVisualStyles();
			System.Windows.Forms.Application.Run(new frmPLOTSY());
		}
	}
}
