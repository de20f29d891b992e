// STAND-IN for the Opticon csp2 scanner library: the scanner is a device that is not here.
// The scanner's memory is the text file named by the environment variable OPTICON_SCANNER_FILE,
// one barcode a line; without the variable or the file no port is found. Only what
// GarraTix.Scanner calls is here. Status 0 is OK.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Opticon
{
    public class csp2
    {
        public struct BarCodeDataPacket
        {
            public string strBarData;
        }

        private static List<string> Packets = new List<string>();

        private static string ScannerFile
        {
            get { return Environment.GetEnvironmentVariable("OPTICON_SCANNER_FILE"); }
        }

        public static int GetDllVersion(StringBuilder version, int maxLength)
        {
            version.Append("stand-in");
            return 0;
        }

        /// <summary>
        /// Returns the number of ports found: one while the scanner file exists.
        /// </summary>
        public static int GetOpnCompatiblePorts(int[] ports)
        {
            if (string.IsNullOrEmpty(ScannerFile) || !File.Exists(ScannerFile))
                return 0;
            ports[0] = 1;
            return 1;
        }

        public static int Init(int port)
        {
            return File.Exists(ScannerFile) ? 0 : -1;
        }

        /// <summary>
        /// Reads the stored barcodes and returns their number.
        /// </summary>
        public static int ReadData()
        {
            Packets = new List<string>();
            foreach (string line in File.ReadAllLines(ScannerFile))
            {
                if (line.Trim().Length > 0)
                    Packets.Add(line.Trim());
            }
            return Packets.Count;
        }

        public static int GetPacket(out BarCodeDataPacket packet, int index)
        {
            packet = new BarCodeDataPacket();
            if (index < 0 || index >= Packets.Count)
                return 0;
            packet.strBarData = Packets[index];
            return 1;
        }

        public static int Restore()
        {
            return 0;
        }

        /// <summary>
        /// Empties the scanner's memory.
        /// </summary>
        public static int ClearData(int port)
        {
            File.WriteAllText(ScannerFile, "");
            Packets.Clear();
            return 0;
        }
    }
}
