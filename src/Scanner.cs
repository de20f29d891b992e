/*
 * Reads barcodes from an Opticon scanner through the csp2 library and reports results through
 * events instead of return data. ReadBarcodes opens the first compatible port, pulls every stored
 * packet, and raises BarcodesReady with the list and Message with a localized status text. It
 * remembers the port in CurrentComPort, so ClearBarcodes works only after a successful read. Each
 * device session is wrapped in Init and Restore.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using System.Reflection;
using Opticon;
using System.Text;

namespace GarraTix
{
    // The class to encapsulate all information for the Events
    public class MessageEventArgs : EventArgs
    {
        /// <summary>
        /// Text shown to the user, usually taken from the localized string resources.
        /// </summary>
        private string MessageText;

        public MessageEventArgs(string messageText)
        {
            MessageText = messageText;
        }

        public string Message
        {
            get { return MessageText; }
            set { MessageText = value; }
        }
    }

    /// <summary>
    /// Carries the barcode strings read in one call to ReadBarcodes.
    /// </summary>
    public class BarcodesReadyEventArgs : EventArgs
    {
        private List<string> _Barcodes;

        public BarcodesReadyEventArgs(List<string> barcodes)
        {
            _Barcodes = barcodes;
        }

        public List<string> Barcodes
        {
            get { return _Barcodes; }
            set { _Barcodes = value; }
        }
    }

    public class Scanner
    {
        // status codes for csp2.lib
        private const int STATUS_OK = 0;
        /// <summary>
        /// csp2 calls return 0 on success and these negative values on failure.
        /// </summary>
        private const int COMMUNICATIONS_ERROR = -1;
        private const int BAD_PARAM = -2;
        private const int SETUP_ERROR = -3;
        private const int INVALID_COMMAND_NUMBER = -4;
        private const int COMMAND_LRC_ERROR = -7;
        private const int RECEIVED_CHARACTER_ERROR = -8;
        private const int GENERAL_ERROR = -9;

        // error codes for Windows OpenFile function
        private const int FILE_NOT_FOUND = 2;
        private const int ACCESS_DENIED = 5;

        /// <summary>
        /// Subscribers get status texts through Message and the read barcodes through
        /// BarcodesReady.
        /// </summary>
        public delegate void MessageEventHandler(object sender, MessageEventArgs e);
        public delegate void BarcodesReadyEventHandler(object sender, BarcodesReadyEventArgs e);
        public event MessageEventHandler Message;
        public event BarcodesReadyEventHandler BarcodesReady;

        /// <summary>
        /// -1 until ReadBarcodes has initialised a port. ClearBarcodes does nothing while it is -1.
        /// </summary>
        int CurrentComPort = -1;

        ResourceManager LocalRM;

        public Scanner()
        {
            // Localized texts come from the embedded resource set named
            // "GarraTix.StringResources".
            LocalRM = new System.Resources.ResourceManager("GarraTix.StringResources", Assembly.GetExecutingAssembly());
        }

        /// <summary>
        /// The null check lets the scanner run with no subscribers.
        /// </summary>
        protected virtual void OnMessage(MessageEventArgs e)
        {
            if(Message != null)
                Message(this, e);
        }

        protected virtual void OnBarcodesReady(BarcodesReadyEventArgs e)
        {
            if(BarcodesReady != null)
                BarcodesReady(this, e);
        }

        /// <summary>
        /// Returns the number of barcodes read. It returns 0 when no port is found, when Init
        /// fails, or when the device holds no data.
        /// </summary>
        public int ReadBarcodes()
        {
            int retValue = 0;

            Console.WriteLine("csp2.GetDLLVersion(...)");
            int csp2Ret;
            StringBuilder sb = new StringBuilder(256);


            // The DLL version is only logged, and a failure here does not stop the read.
            csp2Ret = csp2.GetDllVersion(sb, 100);
            if (csp2Ret < STATUS_OK)
            {
                Console.WriteLine(String.Format(" Fail! {0} ", csp2Ret));
            }
            else
            {
                Console.WriteLine(String.Format("DLL Version = {0}", sb));
            }

            // The library fills this array with port numbers and returns how many it found; 0
            // means no scanner is attached.
            int[] comPorts = new int[100];
            if (0 == csp2.GetOpnCompatiblePorts(comPorts))
            {
                OnMessage(new MessageEventArgs(LocalRM.GetString("strNoScannerConnectedMessage")));
                return retValue;
            }
            else
            {
                // we always use the first Scanner and Port enumerated
                csp2Ret = csp2.Init(comPorts[0]);
                if (csp2Ret != STATUS_OK)
                { Console.WriteLine("Init failed"); return retValue; }
                else
                {
                    // Stored so that ClearBarcodes can reopen the same port later.
                    CurrentComPort = comPorts[0];

                    //read barcodes from scan device
                    int nDataPackets = 0;
                    List<string> barcodes = new List<string>();
                    // Packet count from the device; zero or a negative status skips the loop.
                    nDataPackets = csp2.ReadData();
                    if (nDataPackets > 0)
                    {
                        for (int i = 0; i < nDataPackets; i++)
                        {
                            csp2.BarCodeDataPacket barcodeData = new csp2.BarCodeDataPacket();
                            // Packets that GetPacket fails to deliver are skipped. With 5 packets
                            // and one failure, 4 barcodes are reported and returned.
                            if(csp2.GetPacket(out barcodeData, i) > 0)
                            {
                                barcodes.Add(barcodeData.strBarData);
                            }
                        }
                    }
                    if(barcodes.Count > 0)
                    {
                        retValue = barcodes.Count;
                        // Subscribers get the barcodes before the status message announcing how
                        // many were read.
                        OnBarcodesReady(new BarcodesReadyEventArgs(barcodes));
                        OnMessage(new MessageEventArgs(String.Format(LocalRM.GetString("strBarcodesReadMessage"), barcodes.Count)));
                    }
                    else
                        OnMessage(new MessageEventArgs(LocalRM.GetString("strNoBarcodesAvailableMessage")));

                    // Releases the port after reading. It runs whether or not barcodes were found.
                    csp2.Restore();
                }
            }
            return retValue;
        }

        /// <summary>
        /// Erases the data stored on the scanner last used by ReadBarcodes. It opens its own
        /// Init/Restore session on that port.
        /// </summary>
        public void ClearBarcodes()
        {
            if(CurrentComPort > -1)
            {
                int csp2Ret = csp2.Init(CurrentComPort);
                if (csp2Ret != STATUS_OK)
                { Console.WriteLine("Init failed"); return; }

                OnMessage(new MessageEventArgs(LocalRM.GetString("strClearingBarcodesMessage")));

                // A failed clear is reported with its status code, and Restore still runs
                // afterwards.
                csp2Ret = csp2.ClearData(CurrentComPort);
                if (csp2Ret != STATUS_OK)
                {
                    OnMessage(new MessageEventArgs(String.Format(LocalRM.GetString("strClearingBarcodesFailedMessage"), csp2Ret.ToString())));
                }
                csp2.Restore();
            }
        }
    }
}
