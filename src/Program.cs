/*
 * Runs one instance of the WinForms application per user. It locks one byte of a lock file in the
 * local application data folder. If another process holds that byte, it shows a localized message
 * and returns; otherwise it runs MainForm while the stream, and so the lock, stays open.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace GarraTix
{
    static class Program
    {
        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung; ein zweiter Start meldet sich und endet.
        /// Die Sperre auf GarraTix/GarraTix.lock im lokalen Anwendungsdatenordner gilt über Prozesse hinweg.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "GarraTix");
            Directory.CreateDirectory(folder);
            // FileShare.ReadWrite lets a second process open the file, so the conflict surfaces at
            // Lock inside the try; a refusal at open would throw outside it.
            using (FileStream lockFile = new FileStream(Path.Combine(folder, "GarraTix.lock"), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite))
            {
                try
                {
                    // The lock lasts until the stream is disposed after Application.Run returns,
                    // or until the process ends.
                    lockFile.Lock(0, 1);
                }
                catch (IOException)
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
