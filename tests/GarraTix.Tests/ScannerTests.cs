/*
 * Reads barcodes through Scanner from a temporary file named by the OPTICON_SCANNER_FILE
 * environment variable. Each test writes lines into the file, points the variable at it, and reads
 * through Scanner's events. It then checks the barcodes handed on, the messages raised and, after
 * a successful read, that the file was emptied. Dispose removes the variable and the file, so no
 * test sees another's scanner data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace GarraTix.Tests
{
    /// <summary>
    /// Scanner.ReadBarcodes and ClearBarcodes through the scanner stand-in.
    /// </summary>
    public class ScannerTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own freshly created
        /// temporary file.
        /// </summary>
        private readonly string ScannerFile = Path.GetTempFileName();

        public void Dispose()
        {
            // Clearing the variable keeps one test's file from leaking into the next; the
            // no-scanner test relies on it being unset.
            Environment.SetEnvironmentVariable("OPTICON_SCANNER_FILE", null);
            File.Delete(ScannerFile);
        }

        private int Read(List<string> barcodes, List<string> messages)
        {
            Scanner scanner = new Scanner();
            // Both events are hooked before ReadBarcodes, so barcodes and messages raised during
            // the call are captured.
            scanner.BarcodesReady += (s, e) => barcodes.AddRange(e.Barcodes);
            scanner.Message += (s, e) => messages.Add(e.Message);
            int count = scanner.ReadBarcodes();
            // ClearBarcodes runs only after a read that found something, so the empty and
            // no-scanner cases never clear.
            if (count > 0)
                scanner.ClearBarcodes();
            return count;
        }

        [Fact]
        public void ReadBarcodes_HandsOnStoredBarcodesAndClearsTheScanner()
        {
            // Lines are handed on exactly as stored, so a suffix such as ';3' stays part of the
            // barcode string.
            File.WriteAllLines(ScannerFile, new[] { "4711;3", "4712" });
            Environment.SetEnvironmentVariable("OPTICON_SCANNER_FILE", ScannerFile);
            var barcodes = new List<string>();
            var messages = new List<string>();

            Assert.Equal(2, Read(barcodes, messages));

            Assert.Equal(new[] { "4711;3", "4712" }, barcodes);
            Assert.Contains("Die Barcodes wurden provisorisch übernommen. Sie werden sich während der Produktdatenabfrage ändern.", messages);
            // An empty file afterward is what shows that ClearBarcodes emptied the scanner's
            // store.
            Assert.Equal("", File.ReadAllText(ScannerFile));
        }

        [Fact]
        public void ReadBarcodes_WithNothingStored_SaysSoAndHandsOnNothing()
        {
            File.WriteAllText(ScannerFile, "");
            Environment.SetEnvironmentVariable("OPTICON_SCANNER_FILE", ScannerFile);
            var barcodes = new List<string>();
            var messages = new List<string>();

            Assert.Equal(0, Read(barcodes, messages));

            Assert.Empty(barcodes);
            Assert.Equal(new[] { "There are no barcodes available" }, messages);
        }

        [Fact]
        public void ReadBarcodes_WithoutScanner_SaysNoScannerIsConnected()
        {
            var barcodes = new List<string>();
            var messages = new List<string>();

            Assert.Equal(0, Read(barcodes, messages));

            Assert.Empty(barcodes);
            Assert.Equal(new[] { "Anscheinend ist kein Scanner verbunden" }, messages);
        }
    }
}
