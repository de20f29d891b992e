using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace GarraTix
{
    static class Program
    {
        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung; ein zweiter Start meldet sich und endet.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            bool createdNew;
            using (Mutex mutex = new Mutex(true, "GarraTix.SingleInstance", out createdNew))
            {
                if (!createdNew)
                {
                    System.Resources.ResourceManager localRM = new System.Resources.ResourceManager("GarraTix.StringResources", Assembly.GetExecutingAssembly());
                    MessageBox.Show(localRM.GetString("strYouCanOnlyRunOneInstance"), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                Application.Run(new MainForm());
            }
        }
    }
}
