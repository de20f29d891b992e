using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using GarraTix.Properties;
using Xunit;

namespace GarraTix.Tests
{
    /// <summary>
    /// The main window's jobs, run through MainForm's own handlers against the shop stand-in.
    /// </summary>
    public class MainFormTests
    {
        /// <summary>
        /// Used to reach MainForm's non-public instance fields and handlers, and the protected
        /// WndProc of Control.
        /// </summary>
        private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

        #region Helpers

        /// <summary>
        /// Work queue of the shared UI thread: OnUiThread adds to it, and the thread takes items in
        /// order and runs them one at a time. It is never completed, so that loop runs until the
        /// process ends.
        /// </summary>
        private static readonly BlockingCollection<Action> UiWork = new BlockingCollection<Action>();

        /// <summary>
        /// Runs the body on the one UI thread that all tests share, with a WinForms
        /// synchronization context, as the program's own message loop would.
        /// </summary>
        private static void OnUiThread(Action body)
        {
            // The lock makes the lazy start happen once, so callers arriving together can't start
            // two threads draining the same queue.
            lock (UiWork)
            {
                if (UiThread == null)
                {
                    // A background thread, so its endless loop doesn't keep the test process alive
                    // after the last test.
                    UiThread = new Thread(() =>
                    {
                        // With this context in place before any form exists, awaits inside
                        // MainForm's handlers resume on this thread, where PumpUntil's DoEvents
                        // runs them.
                        SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                        foreach (Action work in UiWork.GetConsumingEnumerable())
                            work();
                    }) { IsBackground = true };
                    // Forms and the Clipboard calls in the tests need a single-threaded apartment,
                    // which must be set before the thread starts.
                    UiThread.SetApartmentState(ApartmentState.STA);
                    UiThread.Start();
                }
            }
            // The body's exception is caught on the UI thread and rethrown here, so xUnit reports
            // the original assertion; done.Wait keeps the test blocked until the body has
            // finished.
            Exception failure = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                UiWork.Add(() =>
                {
                    try { body(); } catch (Exception e) { failure = e; }
                    done.Set();
                });
                done.Wait();
            }
            // Handlers invoked by reflection throw TargetInvocationException, so one level is
            // unwrapped; ExceptionDispatchInfo keeps the inner stack trace.
            if (failure != null)
                ExceptionDispatchInfo.Capture(failure is TargetInvocationException ? failure.InnerException : failure).Throw();
        }

        private static Thread UiThread;

        /// <summary>
        /// Polls the condition on the UI thread and runs pending messages between polls, which lets
        /// the form's posted async continuations advance. It fails after 30 seconds, with each open
        /// MainForm's title and status lines in the message. Once the condition holds, it pumps ten
        /// more rounds of about 10 ms, so that work queued right behind the awaited change also
        /// finishes.
        /// </summary>
        private static void PumpUntil(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddSeconds(30);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out: " + string.Join(" | ", Application.OpenForms.OfType<MainForm>().SelectMany(f => Status(f).Prepend(f.Text))));
                Application.DoEvents();
                Thread.Sleep(10);
            }
            for (int i = 0; i < 10; i++) { Application.DoEvents(); Thread.Sleep(10); }
        }

        /// <summary>
        /// A name that isn't a field makes GetField return null and the read throw.
        /// </summary>
        private static T Get<T>(MainForm form, string name)
        {
            return (T)typeof(MainForm).GetField(name, Private).GetValue(form);
        }

        /// <summary>
        /// An async handler returns at its first await, so callers follow Call with PumpUntil.
        /// </summary>
        private static void Call(MainForm form, string handler, object sender = null)
        {
            typeof(MainForm).GetMethod(handler, Private).Invoke(form, new[] { sender, EventArgs.Empty });
        }

        /// <summary>
        /// Task.Run moves the async sign-in to the thread pool, away from the UI thread's context,
        /// so blocking on Result can't wait for a continuation that needs the blocked UI thread.
        /// </summary>
        private static ShopService SignIn(string username, string password)
        {
            ShopService shopService = new ShopService { Username = username };
            Assert.True(Task.Run(() => shopService.GetAccessToken(username, password)).Result);
            return shopService;
        }

        private static Cart CurrentCart(ShopService shopService, bool create)
        {
            if (create)
                Assert.True(Task.Run(() => shopService.CreateUserCart()).Result);
            return Task.Run(() => shopService.GetCustomerCurrentCart()).Result;
        }

        /// <summary>
        /// Builds the JSON array text Start stores in MainForm_PositionList; two objects give
        /// "[{...},{...}]".
        /// </summary>
        private static string Positions(params string[] positions)
        {
            return "[" + string.Join(",", positions) + "]";
        }

        private static string[] Status(MainForm form)
        {
            return Get<ListBox>(form, "StatusListBox").Items.Cast<string>().ToArray();
        }

        /// <summary>
        /// The form's private position list; Start accepts it being null.
        /// </summary>
        private static List<ScanPosition> ScannedPositions(MainForm form)
        {
            return Get<List<ScanPosition>>(form, "ScannedPositions");
        }

        private static string[] ListedNumbers(MainForm form)
        {
            return Get<ListView>(form, "ScannedPositionsListView").Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
        }

        /// <summary>
        /// Puts an xdg-open first on this process's PATH that writes the URL it is given to the
        /// returned file, as a browser would be handed it.
        /// </summary>
        private static string XdgOpenLog()
        {
            // The script writes to xdg-open.tmp and renames it to xdg-open.log beside itself,
            // since $0 is its own path, so OpenedUrl never reads a half-written log. PATH is
            // joined with ':' and grows by one folder per call, the newest first.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "xdg-open"), "#!/bin/sh\necho \"$1\" > \"$0.tmp\" && mv \"$0.tmp\" \"$0.log\"\n");
            Process.Start("chmod", "+x " + Path.Combine(folder, "xdg-open")).WaitForExit();
            Environment.SetEnvironmentVariable("PATH", folder + ":" + Environment.GetEnvironmentVariable("PATH"));
            return Path.Combine(folder, "xdg-open.log");
        }

        private static string OpenedUrl(string log)
        {
            // Waits, pumping messages, until the log is renamed into place, then drops the newline
            // that echo adds.
            PumpUntil(() => File.Exists(log));
            return File.ReadAllText(log).Trim();
        }

        /// <summary>
        /// Opens the list view's context menu as a right click does, so that it knows its source control.
        /// </summary>
        private static void ShowContextMenu(ListView listView)
        {
            // Builds the message for the list view's own handle and hands it to the protected
            // WndProc by reflection. Its lParam holds the screen point, Y in the high 16 bits and
            // X in the low 16: a point (300, 200) gives (200 << 16) | 300.
            Point point = listView.PointToScreen(new Point(5, 5));
            typeof(Control).GetMethod("WndProc", Private).Invoke(listView, new object[] { Message.Create(listView.Handle, 0x7B, listView.Handle, (IntPtr)((point.Y << 16) | point.X)) });
        }

        private static ListView CartListView(MainForm form)
        {
            // The cart list sits on the second tab page, so this throws while the form shows only
            // the positions tab.
            return (ListView)Get<TabControl>(form, "PositionsTabControl").TabPages[1].Controls["CartPositions"];
        }

        /// <summary>
        /// Starts MainForm with a saved token as the program does and waits for its start to end:
        /// the cart is asked for (or ADM mode set) and every position is synced.
        /// </summary>
        private static MainForm Start(string username, string password, string positions = "")
        {
            // A fresh sign-in gives a token that is still valid, and all settings are written
            // before the form is built so its start reads them. SalesRepMode and
            // EmptyListAfterOrderTransmission are reset because earlier tests leave them changed
            // in the shared settings.
            Settings.Default.AccessToken = SignIn(username, password).AccessToken.ToString();
            Settings.Default.ShopUsername = username;
            Settings.Default.MainForm_PositionList = positions;
            Settings.Default.SalesRepMode = false;
            Settings.Default.EmptyListAfterOrderTransmission = false;

            MainForm form = new MainForm();
            form.Show();
            // Start is over once the title ends in ADM-Modus or a status line mentions Warenkorb,
            // and no position still has the default LatestShopSync; a null list counts as done.
            PumpUntil(() => (form.Text.EndsWith("ADM-Modus") || Status(form).Any(s => s.Contains("Warenkorb")))
                && (ScannedPositions(form) == null || ScannedPositions(form).All(p => p.LatestShopSync != new DateTime())));
            return form;
        }

        #endregion

        [Fact]
        public void Start_ListsSavedPositionsCostCentersAndCart_AndAdmModeForSalesRep()
        {
            OnUiThread(() =>
            {
                ShopService shopService = SignIn("10001", "kunde1");
                Cart cart = CurrentCart(shopService, true);
                // The shop cart gets 4713 and the saved list 4712, so the two lists can be told
                // apart below.
                Assert.True(Task.Run(() => shopService.AddScanPositionsToCart(cart.Id, new List<ScanPosition> { new ScanPosition { Number = "4713", Quantity = 2, CostCenter = "KS100" } })).Result);

                MainForm form = Start("10001", "kunde1", Positions("{\"No\":\"4712\",\"Qty\":2,\"Cc\":\"KS100\",\"CustomerNumber\":\"\"}"));
                ListViewItem item = Get<ListView>(form, "ScannedPositionsListView").Items[0];
                // Cells in order: number, shop description, quantity, the name of cost center
                // KS100, and an empty customer number.
                Assert.Equal(new[] { "4712", "Sechskantmutter DIN 934 M8", "2", "Werkstatt", "" }, item.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text));
                Assert.True(Get<ListView>(form, "ScannedPositionsListView").Columns.ContainsKey("CostCenterColumn"));
                Assert.Equal("Warenkorb " + cart.Id, Get<TabControl>(form, "PositionsTabControl").TabPages[1].Text);
                Assert.Equal(new[] { "4713" }, CartListView(form).Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text));
                Assert.False(form.Text.EndsWith("ADM-Modus"));
                form.Close();

                // A sales rep login ends the title in ADM-Modus, adds a customer number column and
                // leaves only the positions tab.
                MainForm admForm = Start("vertrieb", "vertrieb1");
                Assert.EndsWith("ADM-Modus", admForm.Text);
                Assert.True(Get<ListView>(admForm, "ScannedPositionsListView").Columns.ContainsKey("CustomerNumberColumn"));
                Assert.Equal(1, Get<TabControl>(admForm, "PositionsTabControl").TabPages.Count);
                admForm.Close();
                // Closing the ADM form leaves SalesRepMode true in the shared settings, which
                // Start resets for later tests.
                Assert.True(Settings.Default.SalesRepMode);
            });
        }

        [Fact]
        public void ReadScanner_ListsAndSyncsPositionsAndEmptiesTheScanner()
        {
            string scannerFile = Path.GetTempFileName();
            // A bare number, a number with a quantity after ';', and a number the shop doesn't
            // know.
            File.WriteAllLines(scannerFile, new[] { "4714", "4711;3", "9999" });
            Environment.SetEnvironmentVariable("OPTICON_SCANNER_FILE", scannerFile);
            try
            {
                OnUiThread(() =>
                {
                    MainForm form = Start("10001", "kunde1");
                    Call(form, "ReadScannerButton_Click");
                    PumpUntil(() => ScannedPositions(form).Count == 3 && ScannedPositions(form).All(p => p.LatestShopSync != new DateTime()));

                    ListView listView = Get<ListView>(form, "ScannedPositionsListView");
                    Assert.Equal(new[] { "4714", "4711", "9999" }, ListedNumbers(form));
                    Assert.Equal("Sechskantschraube DIN 931 M10x50", listView.Items[0].SubItems[1].Text);
                    // The bare 4714 ends with quantity 5, and 4711;3 with 3.
                    Assert.Equal("5", listView.Items[0].SubItems[2].Text);
                    Assert.Equal("3", listView.Items[1].SubItems[2].Text);
                    Assert.Equal(Color.Red, listView.Items[2].ForeColor);
                    Assert.Contains("nicht im Shop verfügbar", listView.Items[2].ToolTipText);
                    Assert.DoesNotContain("nicht im Shop verfügbar", listView.Items[0].ToolTipText);
                    Assert.Equal("", File.ReadAllText(scannerFile));
                    form.Close();
                });
            }
            finally
            {
                // Removing the variable and the file even when the body fails keeps the scanner
                // absent for other tests.
                Environment.SetEnvironmentVariable("OPTICON_SCANNER_FILE", null);
                File.Delete(scannerFile);
            }
        }

        [Fact]
        public void InsertFromClipboard_TakesCustomerNumberAndCostCenter()
        {
            OnUiThread(() =>
            {
                MainForm form = Start("10001", "kunde1");
                // KD: sets the customer number and KS: sets the cost center that the following
                // line "4713;2", article and quantity, takes.
                Clipboard.SetText(string.Join(Environment.NewLine, "KD:10003", "KS:KS200", "4713;2"));
                Call(form, "InsertScanPositionsFromClipboardToolStripMenuItem_Click");
                PumpUntil(() => ScannedPositions(form).Count == 1 && ScannedPositions(form)[0].Exists);

                ScanPosition position = ScannedPositions(form)[0];
                Assert.Equal("10003", position.CustomerNumber);
                Assert.Equal("KS200", position.CostCenter);
                // KS200 shows as Lager, the name from 10001's cost centers, although the position
                // carries customer number 10003.
                Assert.Equal("Lager", Get<ListView>(form, "ScannedPositionsListView").Items[0].SubItems[3].Text);
                form.Close();
            });
        }

        [Fact]
        public void SyncPositionsWithShop_IgnoresTheLastSyncTime()
        {
            OnUiThread(() =>
            {
                // The saved position has description alt and a sync time of now, so Start's wait
                // is met at once and the start leaves alt in place.
                MainForm form = Start("10001", "kunde1", Positions("{\"No\":\"4711\",\"Desc\":\"alt\",\"Qty\":1,\"Cc\":\"KS100\",\"Lss\":\"" + DateTime.Now.ToString("o") + "\",\"CustomerNumber\":\"\"}"));
                Assert.Equal("alt", ScannedPositions(form)[0].Description);

                // The menu handler syncs regardless of that time and replaces alt with the shop's
                // name.
                Call(form, "SyncPositionsWithShopToolStripMenuItem_Click");
                PumpUntil(() => ScannedPositions(form)[0].Description != "alt");

                Assert.Equal("Sechskantschraube DIN 931 M8x40", Get<ListView>(form, "ScannedPositionsListView").Items[0].SubItems[1].Text);
                form.Close();
            });
        }

        [Fact]
        public void SendButton_CreatesCartMergesPositionsAndEmptiesList()
        {
            OnUiThread(() =>
            {
                // Customer 10004 has no cart, so only one tab shows; 4712 appears twice and 4713
                // has quantity 0.
                MainForm form = Start("10004", "kunde4", Positions(
                    "{\"No\":\"4712\",\"Qty\":2,\"Cc\":\"\",\"CustomerNumber\":\"\"}",
                    "{\"No\":\"4712\",\"Qty\":3,\"Cc\":\"\",\"CustomerNumber\":\"\"}",
                    "{\"No\":\"4713\",\"Qty\":0,\"Cc\":\"\",\"CustomerNumber\":\"\"}"));
                Assert.Equal(1, Get<TabControl>(form, "PositionsTabControl").TabPages.Count);
                Assert.All(Get<ListView>(form, "ScannedPositionsListView").Items.Cast<ListViewItem>(), i => Assert.Equal(Color.Black, i.ForeColor));
                // Set after Start, so that only the send sees it.
                Settings.Default.EmptyListAfterOrderTransmission = true;

                Call(form, "ScannedPositionsToShopButton_Click");
                PumpUntil(() => Get<TabControl>(form, "PositionsTabControl").TabPages.Count == 2 && CartListView(form).Items.Count == 2);

                // The 4712 lines arrive merged as one entry of 2 + 3 = 5, and the 4713 with
                // quantity 0 arrives as 1. Cell 1 is the code and cell 3 the quantity.
                Assert.Equal(new[] { "4712/5", "4713/1" }, CartListView(form).Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text + "/" + i.SubItems[3].Text));
                Assert.Empty(ScannedPositions(form));
                Assert.Empty(ListedNumbers(form));
                form.Close();
            });
        }

        [Fact]
        public void SendButton_InAdmMode_FillsEachCustomersCart()
        {
            OnUiThread(() =>
            {
                // The sales rep password is stored the way OptionsForm stores it.
                Settings.Default.SalesRepLogin = "vertrieb1".Encrypt("ENCRYPTION_KEY_PLACEHOLDER");
                MainForm form = Start("vertrieb", "vertrieb1", Positions(
                    "{\"No\":\"4712\",\"Qty\":1,\"Cc\":\"\",\"CustomerNumber\":\"10006\"}",
                    "{\"No\":\"4713\",\"Qty\":2,\"Cc\":\"\",\"CustomerNumber\":\"10007\"}"));

                Call(form, "ScannedPositionsToShopButton_Click");
                // One success status line is expected per customer, 10006 and 10007.
                PumpUntil(() => Status(form).Count(s => s.Contains("successfully added to the customer basket")) == 2);
                form.Close();
            });
            // Checked after the form is gone, with each customer's own sign-in: the current cart
            // must hold exactly the one entry sent for them.
            Assert.Equal("4712/1", CurrentCart(SignIn("10006", "kunde6"), false).Entries.Select(e => e.Product.Code + "/" + e.Quantity).Single());
            Assert.Equal("4713/2", CurrentCart(SignIn("10007", "kunde7"), false).Entries.Select(e => e.Product.Code + "/" + e.Quantity).Single());
        }

        [Fact]
        public void AddPositionToCart_CreatesCartThenShowsEachAddedPosition()
        {
            OnUiThread(() =>
            {
                MainForm form = Start("10005", "kunde5", Positions(
                    "{\"No\":\"4712\",\"Qty\":1,\"Cc\":\"KS500\",\"CustomerNumber\":\"\"}",
                    "{\"No\":\"4713\",\"Qty\":4,\"Cc\":\"\",\"CustomerNumber\":\"\"}"));
                ListView listView = Get<ListView>(form, "ScannedPositionsListView");

                listView.Items[0].Selected = true;
                // Adding a selected position to a customer without a cart creates the cart tab;
                // cell 5 shows Versand, the name of cost center KS500.
                Call(form, "AddPositionToCartToolStripMenuItem_Click");
                PumpUntil(() => Get<TabControl>(form, "PositionsTabControl").TabPages.Count == 2 && CartListView(form).Items.Count == 1);
                Assert.Equal("Versand", CartListView(form).Items[0].SubItems[5].Text);

                listView.Items[0].Selected = false;
                listView.Items[1].Selected = true;
                // The second add goes into the same cart, and its entry without a cost center
                // shows an empty cell 5.
                Call(form, "AddPositionToCartToolStripMenuItem_Click");
                PumpUntil(() => CartListView(form).Items.Count == 2);

                Assert.Equal(new[] { "4712/1/Versand", "4713/4/" }, CartListView(form).Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text + "/" + i.SubItems[3].Text + "/" + i.SubItems[5].Text));
                form.Close();
            });
        }

        [Fact]
        public void ChangeCostCenter_SetsTheSelectedPositionsCostCenter()
        {
            OnUiThread(() =>
            {
                MainForm form = Start("10001", "kunde1", Positions("{\"No\":\"4712\",\"Qty\":1,\"Cc\":\"KS100\",\"CustomerNumber\":\"\"}"));
                Get<ListView>(form, "ScannedPositionsListView").Items[0].Selected = true;

                // The opening handler is called directly, with a null sender, so that it fills the
                // submenu with the customer's cost centers in shop order.
                typeof(MainForm).GetMethod("ScannedPositionsContextMenuStrip_Opening", Private).Invoke(form, new object[] { null, new CancelEventArgs() });
                ToolStripMenuItem changeCostCenter = Get<ToolStripMenuItem>(form, "ChangeCostCenterToolStripMenuItem");
                Assert.Equal(new[] { "Werkstatt", "Lager" }, changeCostCenter.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text));
                changeCostCenter.DropDownItems[1].PerformClick();

                // Clicking Lager sets the position's cost center to the code KS200 and updates its
                // cell.
                Assert.Equal("KS200", ScannedPositions(form)[0].CostCenter);
                Assert.Equal("Lager", Get<ListView>(form, "ScannedPositionsListView").Items[0].SubItems[3].Text);
                form.Close();
            });
        }

        [Fact]
        public void SortAndDelete_RemoveTheChosenPositionsInAnyOrder()
        {
            OnUiThread(() =>
            {
                // The scanner order is 4713, 4711, 4712.
                MainForm form = Start("10002", "kunde2", Positions(
                    "{\"No\":\"4713\",\"Qty\":1,\"Cc\":\"\",\"CustomerNumber\":\"\"}",
                    "{\"No\":\"4711\",\"Qty\":1,\"Cc\":\"\",\"CustomerNumber\":\"\"}",
                    "{\"No\":\"4712\",\"Qty\":1,\"Cc\":\"\",\"CustomerNumber\":\"\"}"));
                ListView listView = Get<ListView>(form, "ScannedPositionsListView");

                Call(form, "SortOrderByArticleDescendingToolStripMenuItem_Click");
                Assert.Equal(new[] { "4713", "4712", "4711" }, ListedNumbers(form));
                Call(form, "SortOrderByArticleAscendingToolStripMenuItem_Click");
                Assert.Equal(new[] { "4711", "4712", "4713" }, ListedNumbers(form));

                listView.Items[0].Selected = true;
                // In the ascending view row 0 is 4711. The remaining positions keep their scanner
                // order, so sorting changed only the view.
                Call(form, "DeleteSelectedPositionsToolStripMenuItem_Click");
                Assert.Equal(new[] { "4713", "4712" }, ScannedPositions(form).Select(p => p.Number));
                Call(form, "SortOrderByArticleOrderScannerToolStripMenuItem_Click");
                Assert.Equal(new[] { "4713", "4712" }, ListedNumbers(form));

                listView.Items[0].Selected = true;
                listView.Items[1].Selected = true;
                Call(form, "DeleteSelectedPositionsToolStripMenuItem_Click");
                Assert.Empty(ScannedPositions(form));
                Assert.Empty(ListedNumbers(form));
                form.Close();
            });
        }

        [Fact]
        public void DeleteAllAndEmptyList_ClearPositionsAndList()
        {
            OnUiThread(() =>
            {
                string positions = Positions("{\"No\":\"4711\",\"Qty\":1,\"Cc\":\"\",\"CustomerNumber\":\"\"}");
                // Each handler gets its own form, because the first one leaves the list empty.
                foreach (string handler in new[] { "DeleteAllPositionsToolStripMenuItem_Click", "EmptyScannedPositionsButton_Click" })
                {
                    MainForm form = Start("10002", "kunde2", positions);
                    Assert.Single(ListedNumbers(form));
                    Call(form, handler);
                    Assert.Empty(ScannedPositions(form));
                    Assert.Empty(ListedNumbers(form));
                    form.Close();
                }
            });
        }

        [Fact]
        public void CartTabDeletePosition_RemovesTheEntryInShopAndList()
        {
            // Prepared before the UI thread: a new current cart for 10003 with 5001 as entry 0 and
            // 4711 as entry 1.
            ShopService shopService = SignIn("10003", "kunde3");
            Cart cart = CurrentCart(shopService, true);
            Assert.True(Task.Run(() => shopService.AddScanPositionsToCart(cart.Id, new List<ScanPosition>
            {
                new ScanPosition { Number = "5001", Quantity = 1, CostCenter = "" },
                new ScanPosition { Number = "4711", Quantity = 10, CostCenter = "" }
            })).Result);
            OnUiThread(() =>
            {
                MainForm form = Start("10003", "kunde3");
                ListView cartListView = CartListView(form);
                cartListView.Items[0].Selected = true;
                // The menu must be opened against the cart list so that its delete item knows
                // which list it acts on.
                ShowContextMenu(cartListView);

                Get<ToolStripMenuItem>(form, "DeleteSelectedCartPositionToolStripMenuItem").PerformClick();
                PumpUntil(() => cartListView.Items.Count == 1);

                Assert.Equal("4711", cartListView.Items[0].SubItems[1].Text);
                PumpUntil(() => cartListView.Items[0].Text == "0");

                cartListView.Items[0].Selected = true;
                ShowContextMenu(cartListView);
                Get<ToolStripMenuItem>(form, "DeleteSelectedCartPositionToolStripMenuItem").PerformClick();
                PumpUntil(() => cartListView.Items.Count == 0);
                form.Close();
            });
            // The shop's current cart ends empty, so both deletes reached the shop, not just the
            // list.
            Assert.Empty(CurrentCart(shopService, false).Entries);
        }

        [Fact]
        public void CallShopButton_OpensCheckout_AndAsmForSalesRep()
        {
            OnUiThread(() =>
            {
                MainForm form = Start("10002", "kunde2");
                // Each form gets a new script and log, so the sales rep's URL is never read from
                // the customer's log.
                string log = XdgOpenLog();
                Call(form, "CallShopButton_Click");
                Assert.Equal("https://localhost:9002/checkout", OpenedUrl(log));
                form.Close();

                MainForm admForm = Start("vertrieb", "vertrieb1");
                log = XdgOpenLog();
                Call(admForm, "CallShopButton_Click");
                // For a sales rep, the shop opens with asm=true instead of the checkout page.
                Assert.Equal("https://localhost:9002?asm=true", OpenedUrl(log));
                admForm.Close();
            });
        }

        [Fact]
        public void CartTabShowUrl_OpensTheProductPage()
        {
            ShopService shopService = SignIn("10003", "kunde3");
            Cart cart = CurrentCart(shopService, true);
            Assert.True(Task.Run(() => shopService.AddScanPositionsToCart(cart.Id, new List<ScanPosition> { new ScanPosition { Number = "4711", Quantity = 10, CostCenter = "" } })).Result);
            OnUiThread(() =>
            {
                MainForm form = Start("10003", "kunde3");
                ListView cartListView = CartListView(form);
                cartListView.Items[0].Selected = true;
                ShowContextMenu(cartListView);

                string log = XdgOpenLog();
                Get<ToolStripMenuItem>(form, "SelectedCartPositionShowUrlToolStripMenuItem").PerformClick();
                Assert.Equal("https://localhost:9002/de/p/4711", OpenedUrl(log));
                form.Close();
            });
        }

        [Fact]
        public void DebugMenu_ShowsAllCartsSearchesAndReadsCurrentCart()
        {
            ShopService shopService = SignIn("10003", "kunde3");
            CurrentCart(shopService, true);
            int carts = Task.Run(() => shopService.GetCustomerCarts()).Result.Count;
            OnUiThread(() =>
            {
                MainForm form = Start("10003", "kunde3");

                Get<ToolStripMenuItem>(form, "DebugGetCustomerCartsToolStripMenuItem").PerformClick();
                // Listing all carts adds one tab per cart beside the positions tab, hence carts +
                // 1.
                PumpUntil(() => Get<TabControl>(form, "PositionsTabControl").TabPages.Count == carts + 1);
                Get<ToolStripMenuItem>(form, "DebugSearchArticlesToolStripMenuItem").PerformClick();
                PumpUntil(() => Status(form).Any(s => s.EndsWith("Folgende Produkte wurden empfangen: 4711, 4714")));
                // Success lines so far are counted, so that the wait below detects the new line
                // from the current cart read.
                int received = Status(form).Count(s => s.Contains("erfolgreich empfangen"));
                Get<ToolStripMenuItem>(form, "DebugGetCustomerCurrentCartToolStripMenuItem").PerformClick();
                PumpUntil(() => Status(form).Count(s => s.Contains("erfolgreich empfangen")) > received);
                form.Close();
            });
        }

        [Fact]
        public void FileNewLogin_DropsTokenAndCartsThenWorksForTheNewUser()
        {
            OnUiThread(() =>
            {
                // A cart for 10001 makes Start show two tabs before the switch.
                CurrentCart(SignIn("10001", "kunde1"), true);
                MainForm form = Start("10001", "kunde1", Positions("{\"No\":\"4712\",\"Qty\":1,\"Cc\":\"\",\"CustomerNumber\":\"\"}"));
                Assert.Equal(2, Get<TabControl>(form, "PositionsTabControl").TabPages.Count);
                bool loginAsked = false;
                // The handler shows LoginForm modally, so the Call below blocks; this UI timer
                // still ticks in the dialog's message loop and fills in the new user. loginAsked
                // keeps it from acting twice while the dialog closes.
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
                timer.Tick += (s, e) =>
                {
                    LoginForm loginForm = Application.OpenForms.OfType<LoginForm>().FirstOrDefault();
                    if (loginForm != null && !loginAsked)
                    {
                        loginAsked = true;
                        // By the time the dialog is up, the token is dropped and the cart tab is
                        // gone.
                        Assert.Null(Settings.Default.AccessToken);
                        Assert.Equal(1, Get<TabControl>(form, "PositionsTabControl").TabPages.Count);
                        // Clicking OK clears IsCancelled through OkButton_Click and closes the
                        // dialog; 10008 has no cart, which the status then reports.
                        loginForm.Controls["UsernameTextBox"].Text = "10008";
                        loginForm.Controls["PasswordTextBox"].Text = "kunde8";
                        ((Button)loginForm.Controls["OkButton"]).PerformClick();
                    }
                };
                timer.Start();

                Call(form, "FileNewShopAccessTokenToolStripMenuItem_Click");
                PumpUntil(() => Status(form).Any(s => s.Contains("Kein Warenkorb")));
                timer.Stop();
                Assert.True(loginAsked);

                // Sending as 10008 makes its first cart, holding the one saved position.
                Call(form, "ScannedPositionsToShopButton_Click");
                PumpUntil(() => Get<TabControl>(form, "PositionsTabControl").TabPages.Count == 2 && CartListView(form).Items.Count == 1);
                form.Close();
                Assert.Equal("10008", Settings.Default.ShopUsername);
            });
        }

        [Fact]
        public void Closing_SavesSessionAndLayout_AndNewFormRestoresThem()
        {
            OnUiThread(() =>
            {
                MainForm form = Start("10002", "kunde2", Positions("{\"No\":\"4712\",\"Qty\":7,\"Cc\":\"\",\"CustomerNumber\":\"\"}"));
                ListView listView = Get<ListView>(form, "ScannedPositionsListView");
                // Widths and location are changed so that closing has a layout to save.
                listView.Columns[0].Width = 111;
                listView.Columns[1].Width = 222;
                form.Location = new Point(140, 120);
                form.Close();

                Assert.Equal("10002", Settings.Default.ShopUsername);
                Assert.NotEmpty(Settings.Default.AccessToken);
                Assert.Contains("4712", Settings.Default.MainForm_PositionList);

                // A plain new MainForm, not Start, so it runs on exactly what the closed form
                // saved.
                MainForm restored = new MainForm();
                restored.Show();
                PumpUntil(() => Status(restored).Any(s => s.Contains("Warenkorb")));
                Assert.Equal(new[] { "4712" }, ListedNumbers(restored));
                Assert.Equal("7", Get<ListView>(restored, "ScannedPositionsListView").Items[0].SubItems[2].Text);
                Assert.Equal(new[] { 111, 222 }, Get<ListView>(restored, "ScannedPositionsListView").Columns.Cast<ColumnHeader>().Take(2).Select(c => c.Width));
                Assert.Equal(new Point(140, 120), restored.Location);
                restored.Close();
            });
        }
    }
}
