using System;
using System.Windows.Forms;

namespace SiteTools4
{
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new frmSiteTools());
        }
    }
}
