using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using System.Reflection;
using System.Threading.Tasks;
using System.Linq;
using System.Net;

using Newtonsoft.Json;

using GarraTix.Properties;
using GarraTix.Models;

namespace GarraTix
{
    public partial class MainForm : Form
    {
        System.Resources.ResourceManager LocalRM;

        private ShopService ShopService;
        private List<ScanPosition> ScannedPositions;
        private Dictionary<string, Cart> ShopCarts;

        private Dictionary<string, CostCenter> CostCenters;
        private Dictionary<Tuple<string, string>, CostCenter> CustomerCostCenters;

        // For sales representative mode
        private Customer CurrentShopUser;
        private bool SalesRepMode;

        private Color ScannedPositionExistsTextColor = Color.Black;
        private Color ScannedPositionNotExistsTextColor = Color.Red;




        /// <summary>
        /// Constructor
        /// </summary>
        public MainForm()
        {
            InitializeComponent();

            LocalRM = new System.Resources.ResourceManager("GarraTix.StringResources", Assembly.GetExecutingAssembly());

            SalesRepMode = Settings.Default.SalesRepMode;

            PositionsTabControl.TabPages.Remove(PositionsTabControl.TabPages[1]); // --> "Current Cart" Tab

            CheckSalesRepModeAndSetFormText();
        }




        /// <summary>
        /// Load form -- read settings
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            // Set column widths of ListView
            this.SetFormPosition();
            SettingsExtensions.SetListViewColumnWidths(ref ScannedPositionsListView);

            if(Settings.Default.MainForm_PositionList.Length > 0 )
            {
                try
                {
                    ScannedPositions = JsonConvert.DeserializeObject<List<ScanPosition>>(Settings.Default.MainForm_PositionList);
                }
                catch(JsonException)
                {
                }
            }
            FillScannedPositions();
            InitializeShopService();
        }




        /// <summary>
        /// Close form -- save settings
        /// </summary>
        private void MainForm_Closing(object sender, FormClosingEventArgs e)
        {
            if(this.ShopService.AccessToken != null)
            {
                Settings.Default.AccessToken = this.ShopService.AccessToken.ToString();
                Settings.Default.ShopUsername = this.ShopService.Username;
            }

            if( ScannedPositions!=null && ScannedPositions.Count>0 )
            {
                Settings.Default.MainForm_PositionList = JsonConvert.SerializeObject(ScannedPositions, Formatting.Indented);
            }
            else
            {
                Settings.Default.MainForm_PositionList = "";
            }

            ScannedPositionsListView.SaveListViewColumnWidths();
            this.SaveFormPosition();

            Settings.Default.SalesRepMode = SalesRepMode;

            Settings.Default.Save();
        }




        /// <summary>
        /// Quit
        /// </summary>
        private void QuitButton_Click(object sender, EventArgs e)
        {
            Close();
        }




        /// <summary>
        /// Read scanner
        /// </summary>
        private void ReadScannerButton_Click(object sender, EventArgs e)
        {
            ReadScanner(); 
        }




        /// <summary>
        /// Quit menu item
        /// </summary>
        private void FileQuitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }




        /// <summary>
        /// Settings menu item
        /// </summary>
        private void FileSettingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OptionsForm optionsForm = new OptionsForm();
            optionsForm.ShowDialog(this);
        }




        /// <summary>
        /// Read scanner, uses Opticon-Scanner-Library
        /// </summary>
        private void ReadScanner()
        {
            ReadScannerButton.Enabled = false;

            Scanner scanner = new Scanner();
            scanner.Message += AddMessage;
            scanner.BarcodesReady += BarcodesReady;
            if(scanner.ReadBarcodes()>0)
            {
                scanner.ClearBarcodes();
            }

            ReadScannerButton.Enabled = true;

            SyncScannedPositionsWithShop();
        }




        /// <summary>
        /// Add Message to Logbox
        /// </summary>
        private void AddMessage(object sender, MessageEventArgs e)
        {
            StatusListBox.Items.Insert(0, DateTime.Now.ToString("dd.MM.yyyy HH:mm")+": "+e.Message);
        }




        /// <summary>
        /// Barcodes received from scanner event handler
        /// </summary>
        private void BarcodesReady(object sender, BarcodesReadyEventArgs e)
        {
            AddScannnedPositions(e.Barcodes);
        }




        /// <summary>
        /// Fill ListViewScannedPositions
        /// </summary>
        private void FillScannedPositions()
        {
            if(this.InvokeRequired)
            {
                this.Invoke((MethodInvoker)delegate ()
                {
                    FillScannedPositions();
                });
                return;
            }

            ScannedPositionsListView.Items.Clear();
            if(ScannedPositions != null)
            { 
                foreach (ScanPosition position in ScannedPositions)
                {
                    ListViewItem lvItem = new ListViewItem
                    {
                        Text = position.Number
                    };
                    lvItem.SubItems.Add(position.Description);
                    lvItem.SubItems.Add(position.Quantity.ToString());
                    lvItem.SubItems.Add(this.CostCenters != null && this.CostCenters.ContainsKey(position.CostCenter) ? this.CostCenters[position.CostCenter].Name : position.CostCenter);
                    lvItem.SubItems.Add(position.CustomerNumber);

                    lvItem.Tag = position;
                    MarkScannedPositionListViewItem(lvItem, GetPositionErrors(position));

                    ScannedPositionsListView.Items.Add(lvItem);
                }
            }
        }




        /// <summary>
        /// Update the SubItems of the ListViewScannedPositions (number, description, quantity, costcenter)
        /// </summary>
        private void UpdateScanPositionInScannedPositionsListview(ScanPosition position)
        {
            if (this.InvokeRequired)
            {
                this.Invoke((MethodInvoker)delegate ()
                {
                    UpdateScanPositionInScannedPositionsListview(position);
                });
                return;
            }

            foreach (ListViewItem lvItem in ScannedPositionsListView.Items)
            {
                if (lvItem.Tag == position)
                {
                    lvItem.SubItems[1].Text = position.Description;
                    lvItem.SubItems[2].Text = position.Quantity.ToString();
                    lvItem.SubItems[3].Text = this.CostCenters != null && this.CostCenters.ContainsKey(position.CostCenter) ? this.CostCenters[position.CostCenter].Name : position.CostCenter;
                    lvItem.SubItems[4].Text = position.CustomerNumber;


                    MarkScannedPositionListViewItem(lvItem, GetPositionErrors(position));
                }
            }
        }


        /// <summary>
        /// Error list for position
        /// </summary>
        private string[] GetPositionErrors(ScanPosition position)
        {
            List<string> positionErrors = new List<string>();
            if(!position.Exists)
            {
                positionErrors.Add(LocalRM.GetString("strPositionNotAvailableInShop"));
            }
            if(!SalesRepMode && this.CostCenters != null && this.CostCenters.Count > 0 && !this.CostCenters.ContainsKey(position.CostCenter))
            {
                positionErrors.Add(LocalRM.GetString("strPositionCostCenterNotExisting"));
            }
            return positionErrors.ToArray();
        }




        /// <summary>
        /// Mark ListViewItems dependens on scan-position
        /// </summary>
        private void MarkScannedPositionListViewItem(ListViewItem item, string[] positionErrors)
        {
            if(positionErrors.Length>0)
            {
                item.ForeColor = ScannedPositionNotExistsTextColor;
                item.ToolTipText = string.Join("\n", positionErrors);
            }
            else
            {
                item.ForeColor = ScannedPositionExistsTextColor;
                item.ToolTipText = "";
            }
        }


















        #region *** Shop related ***

        /// <summary>
        /// Get current user
        /// </summary>
        private async Task<bool> FillCurrentShopUser()
        {
            CurrentShopUser = await this.ShopService.GetCurrentUser();
            if (CurrentShopUser != null)
            {
                AddMessage(null, new MessageEventArgs(string.Format(LocalRM.GetString("strYouAreRegisteredAsInOurShop"), CurrentShopUser.Name)));
                return true;
            }
            return false;
        }




        /// <summary>
        /// Get and display current cart
        /// </summary>
        private async Task<bool> GetAndDisplayCurrentCart()
        {
            Cart customerCurrentCart = await this.ShopService.GetCustomerCurrentCart();
            if (customerCurrentCart != null)
            {
                if (ShopCarts == null)
                {
                    ShopCarts = new Dictionary<string, Cart>();
                }
                if (ShopCarts.ContainsKey(customerCurrentCart.Id))
                {
                    ShopCarts.Remove(customerCurrentCart.Id);
                }

                ShopCarts.Add(customerCurrentCart.Id, customerCurrentCart);
                DisplayShopCarts();

            }
            return true;
        }




        /// <summary>
        /// Update current Cart
        /// </summary>
        private async Task<bool> UpdateCurrentCart()
        {
            Cart customerCurrentCart = await this.ShopService.GetCustomerCurrentCart();
            if (customerCurrentCart != null)
            {
                if (ShopCarts == null)
                {
                    ShopCarts = new Dictionary<string, Cart>();
                }
                if (ShopCarts.ContainsKey(customerCurrentCart.Id))
                {
                    ShopCarts[customerCurrentCart.Id] = customerCurrentCart;
                    DisplayShopCart(customerCurrentCart.Id);
                }
            }
            return true;
        }




        #region *** ListView related ***

        /// <summary>
        /// Changes between list and detail view
        /// </summary>
        private void ViewListToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ScannedPositionsListView.View = View.List;
        }




        /// <summary>
        /// Changes between list and detail view
        /// </summary>
        private void ViewDetailsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ScannedPositionsListView.View = View.Details;
        }




        /// <summary>
        /// Delete all position and fill ListView
        /// </summary>
        private void DeleteAllPositionsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (ScannedPositions != null)
            {
                ScannedPositions.Clear();
            }
            FillScannedPositions();
        }




        /// <summary>
        /// Delete selected position and fill ListView
        /// </summary>
        private void DeleteSelectedPositionsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            foreach(ListViewItem item in ScannedPositionsListView.SelectedItems.Cast<ListViewItem>().ToList())
            {
                ScannedPositions.Remove((ScanPosition)item.Tag);
                ScannedPositionsListView.Items.Remove(item);
            }
        }




        /// <summary>
        /// Sort positions by article number ascending
        /// </summary>
        private void SortOrderByArticleAscendingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ScannedPositionsListView.Sorting = SortOrder.Ascending;
            FillScannedPositions();
        }




        /// <summary>
        /// Sort positions by article number descending
        /// </summary>
        private void SortOrderByArticleDescendingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ScannedPositionsListView.Sorting = SortOrder.Descending;
            FillScannedPositions();
        }




        /// <summary>
        /// Show positions in the order read from the scanner
        /// </summary>
        private void SortOrderByArticleOrderScannerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ScannedPositionsListView.Sorting = SortOrder.None;
            FillScannedPositions();
        }







        /// <summary>
        /// Show product-url on website
        /// </summary>
        private void SelectedCartPositionShowUrlToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ListView contextlv = (ListView)((ContextMenuStrip)((ToolStripMenuItem)sender).Owner).SourceControl;
            if (contextlv.SelectedItems.Count > 0)
            {
                OrderEntry orderEntry = (OrderEntry)contextlv.SelectedItems[0].Tag;
                OpenUrl("https://" + Settings.Default.ShopServerUrlRelease + "/de" + orderEntry.Product.Uri);
            }
        }

        #endregion /*** ListView related ***

        #region *** Order related ***

        /// <summary>
        /// Insert all position strings from clipboard
        /// </summary>
        private void InsertScanPositionsFromClipboardToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Clipboard.ContainsText())
            {
                List<string> positionStrings = Clipboard.GetText().Split(new string[] { Environment.NewLine }, System.StringSplitOptions.None).ToList<string>();
                AddScannnedPositions(positionStrings);
            }
        }




        /// <summary>
        /// Add debug menue action not for productive use
        /// </summary>
        private async void DebugGetCustomerCartsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (ShopCarts != null)
            {
                ShopCarts.Clear();
            }
            while (PositionsTabControl.TabPages.Count > 1)
            {
                PositionsTabControl.TabPages.Remove(PositionsTabControl.TabPages[1]);
            }

            ShopCarts = await this.ShopService.GetCustomerCarts();
            DisplayShopCarts();
        }




        /// <summary>
        /// Add debug menue action not for productive use
        /// </summary>
        private async void DebugSearchArticlesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            await this.ShopService.SearchProducts("DIN 931");
        }




        /// <summary>
        /// Add debug menue action not for productive use
        /// </summary>
        private async void DebugGetCustomerCurrentCartToolStripMenuItem_Click(object sender, EventArgs e)
        {
            await this.ShopService.GetCustomerCurrentCart();
        }




        /// <summary>
        /// Renew accesstoken and login again
        /// </summary>
        private async void InitializeShopService()
        {
            bool validAccessTokenExists = false;
            bool validCurrentShopUserExists = false;
            try
            {
                validAccessTokenExists = await InitShopAccess();
            }
            catch(Exception e)
            {
                Console.WriteLine("Exception while initializing shop: {0}", e.Message);
            }

            try
            { 
                validCurrentShopUserExists = await FillCurrentShopUser();
            }
            catch(Exception e)
            {
                Console.WriteLine("Exception while getting current shop-user shop: {0}", e.Message);
            }


            if(validAccessTokenExists && !validCurrentShopUserExists)
            {
                SalesRepMode = true;
            }
            else
            {
                SalesRepMode = false;
            }

            CheckSalesRepModeAndSetFormText();



            await GetCostCenters();

            if (!SalesRepMode)
            { 
                await GetAndDisplayCurrentCart();
            }

            SyncScannedPositionsWithShop();

            SetScannedPositionsToShopButtonAndEmptyListButtonEnabledState();
        }




        /// <summary>
        /// Get access token from stored token or refresh token or new (Login)
        /// returns true, if valid accesstoken exists
        /// </summary>
        private async Task<bool> InitShopAccess()
        {
            ShopServiceAccessToken savedAccessToken = new ShopServiceAccessToken(Settings.Default.AccessToken);
            bool validAccessTokenExists = false;

            this.ShopService = new ShopService
            {
                Username = Settings.Default.ShopUsername
            };

            this.ShopService.Message += AddMessage;

            if (savedAccessToken.Token.Length > 0 && savedAccessToken.TokenExpiryDate > DateTime.Now)
            {
                // Nothing to do; just use this tokens
                this.ShopService.AccessToken = savedAccessToken;
                validAccessTokenExists = true;
            }
            else if (savedAccessToken.RefreshToken.Length > 0 && savedAccessToken.TokenExpiryDate < DateTime.Now)
            {
                validAccessTokenExists = await this.ShopService.RefreshAccessToken(savedAccessToken.RefreshToken);
                if (validAccessTokenExists)
                {
                    Settings.Default.AccessToken = this.ShopService.AccessToken.ToString();
                    Settings.Default.Save();
                }
            }

            if (!validAccessTokenExists)
            {
                // Login for new tokens
                LoginForm loginForm = new LoginForm();
                loginForm.ShowDialog(this);

                if ( !loginForm.IsCancelled && loginForm.Username().Length > 0 && loginForm.Password().Length > 0)
                {
                    if (await this.ShopService.GetAccessToken(loginForm.Username(), loginForm.Password()))
                    {
                        this.ShopService.Username = loginForm.Username();
                        validAccessTokenExists = true;
                    }
                }
                loginForm.Dispose();
            }
            return validAccessTokenExists;
        }




        /// <summary>
        /// Logout and delete accesstoken
        /// </summary>
        private void FileNewShopAccessTokenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.ShopService = null;
            Settings.Default.AccessToken = null;
            Settings.Default.ShopUsername = "";

            ClearShopCarts();

            InitializeShopService();
        }




        /// <summary>
        /// Clears all shop carts
        /// </summary>
        private void ClearShopCarts()
        {
            if (ShopCarts != null)
            {
                ShopCarts.Clear();
            }
            while (PositionsTabControl.TabPages.Count > 1)
            {
                PositionsTabControl.TabPages.RemoveAt(1);
            }
        }




        /// <summary>
        /// Display or update shop carts
        /// </summary>
        private void DisplayShopCarts()
        {
            if (ShopCarts != null)
            {
                foreach (var shopCart in ShopCarts)
                {
                    foreach (TabPage tabPage in PositionsTabControl.TabPages)
                    {
                        if ((string)tabPage.Tag == shopCart.Value.Id)
                        {
                            PositionsTabControl.TabPages.Remove(tabPage);
                        }
                    }

                    TabPage newTabPage = PositionsTabControlAddCartPage(string.Format(LocalRM.GetString("strBasketWithNumber"), shopCart.Value.Id));
                    newTabPage.Tag = shopCart.Value.Id;

                    PositionsTabControl.TabPages.Add(newTabPage);                    
                    PositionsTabControl.SelectedIndex = 1;

                    ListView listViewCartPositions = (ListView)newTabPage.Controls["CartPositions"];

                    if (shopCart.Value.Entries != null && shopCart.Value.Entries.Length > 0)
                    {
                        foreach (OrderEntry orderEntry in shopCart.Value.Entries)
                        {
                            ListViewItem lvItem = new ListViewItem
                            {
                                Text = orderEntry.EntryNumber.ToString(),
                                Tag = orderEntry
                            };
                            lvItem.SubItems.Add(orderEntry.Product.Code);
                            lvItem.SubItems.Add(orderEntry.Product.Name);
                            lvItem.SubItems.Add(orderEntry.Quantity.ToString());
                            lvItem.SubItems.Add(orderEntry.TotalPrice.Value.ToString());
                            lvItem.SubItems.Add(this.CostCenters != null && orderEntry.CostCenter!=null && this.CostCenters.ContainsKey(orderEntry.CostCenter.Number) ? this.CostCenters[orderEntry.CostCenter.Number].Name : "");

                            listViewCartPositions.Items.Add(lvItem);
                        }
                    }
                }

                if(PositionsTabControl.TabPages.Count>1)
                { 
                    PositionsTabControl.SelectTab(1);
                }
            }
        }




        /// <summary>
        /// Display or update shop cart
        /// </summary>
        private void DisplayShopCart(string cartId)
        {
            if (ShopCarts != null)
            {
                var shopCart = ShopCarts[cartId];
                foreach (TabPage tabPage in PositionsTabControl.TabPages)
                {
                    if ((string)tabPage.Tag == cartId)
                    {
                        ListView listViewCartPositions = (ListView)tabPage.Controls["CartPositions"];
                        listViewCartPositions.Items.Clear();

                        if (shopCart.Entries != null && shopCart.Entries.Length > 0)
                        {
                            foreach (OrderEntry orderEntry in shopCart.Entries)
                            {
                                ListViewItem lvItem = new ListViewItem
                                {
                                    Text = orderEntry.EntryNumber.ToString(),
                                    Tag = orderEntry
                                };
                                lvItem.SubItems.Add(orderEntry.Product.Code);
                                lvItem.SubItems.Add(orderEntry.Product.Name);
                                lvItem.SubItems.Add(orderEntry.Quantity.ToString());
                                lvItem.SubItems.Add(orderEntry.TotalPrice.Value.ToString());
                                lvItem.SubItems.Add(this.CostCenters != null && orderEntry.CostCenter!=null && this.CostCenters.ContainsKey(orderEntry.CostCenter.Number) ? this.CostCenters[orderEntry.CostCenter.Number].Name : "");

                                listViewCartPositions.Items.Add(lvItem);
                            }
                        }                        
                        return;
                    }
                }
            }
        }
        #endregion /*** Order related ***


        #region *** Positions and Status ***


        /// <summary>
        /// Add new tabpage to PositionsTabContol
        /// </summary>
        private TabPage PositionsTabControlAddCartPage(string cartName)
        {
            TabPage newTabPage = new TabPage(cartName);

            ListView listViewCartProductPositions = new ListView
            {
                Name = "CartPositions",
                Dock = DockStyle.Fill,
                View = View.Details,
                FullRowSelect = true,
                ContextMenuStrip = CartPositionsContextMenuStrip,
            };

            listViewCartProductPositions.Columns.Add(new ColumnHeader());
            listViewCartProductPositions.Columns[0].Text = LocalRM.GetString("strPosition");
            listViewCartProductPositions.Columns[0].Width = 70;

            listViewCartProductPositions.Columns.Add(new ColumnHeader());
            listViewCartProductPositions.Columns[1].Text = LocalRM.GetString("strArticleNumber");
            listViewCartProductPositions.Columns[1].Width = 120;

            listViewCartProductPositions.Columns.Add(new ColumnHeader());
            listViewCartProductPositions.Columns[2].Text = LocalRM.GetString("strDescription");
            listViewCartProductPositions.Columns[2].Width = 260;

            listViewCartProductPositions.Columns.Add(new ColumnHeader());
            listViewCartProductPositions.Columns[3].Text = LocalRM.GetString("strQuantity");
            listViewCartProductPositions.Columns[3].Width = 80;

            listViewCartProductPositions.Columns.Add(new ColumnHeader());
            listViewCartProductPositions.Columns[4].Text = LocalRM.GetString("strPricePosition");
            listViewCartProductPositions.Columns[4].Width = 130;

            if (this.CostCenters != null)
            {
                listViewCartProductPositions.Columns.Add(new ColumnHeader());
                listViewCartProductPositions.Columns[5].Text = LocalRM.GetString("strCostCenter");
                listViewCartProductPositions.Columns[5].Width = 130;
            }

            newTabPage.Controls.Add(listViewCartProductPositions);

            return newTabPage;
        }




        /// <summary>
        /// Add position to shop cart
        /// </summary>
        private async void AddPositionToCartToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (ScannedPositionsListView.SelectedItems.Count > 0)
            {

                ScanPositionList scanPositionList = new ScanPositionList();


                if (PositionsTabControl.TabPages.Count < 2)
                {
                    if (!await this.ShopService.CreateUserCart())
                    {
                        return;
                    }
                    await GetAndDisplayCurrentCart();
                }

                if (PositionsTabControl.TabPages.Count > 1)
                {
                    string cartId = (string)PositionsTabControl.TabPages[1].Tag;
                    foreach (Object lvCartPosition in ScannedPositionsListView.SelectedItems)
                    {
                        ScanPosition scanPositionOfSelectedLvItem = (ScanPosition)((ListViewItem)lvCartPosition).Tag;
                        if (scanPositionOfSelectedLvItem.Exists)
                        {
                            scanPositionList.Add(scanPositionOfSelectedLvItem);
                        }
                    }

                    if (await this.ShopService.AddScanPositionsToCart(cartId, scanPositionList))
                    {
                        await UpdateCurrentCart();
                    }
                    PositionsTabControl.SelectedIndex = 1;
                }
            }
        }




        #region *** Buttons: ScanShopIt, EmptyScannedPositions ***

        /// <summary>
        /// Select tab and set ScannedPositionsToShopButton and EmptyScannedPositionsButton Visibility
        /// </summary>
        private void PositionsTabContol_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetScannedPositionsToShopButtonAndEmptyListButtonEnabledState();
        }




        /// <summary>
        /// Send scanned positions or current cart to shop and show shop
        /// </summary>
        private async void ScannedPositionsToShopButton_Click(object sender, EventArgs e)
        {
            await AddScannedPositionsToShopCart();
        }




        /// <summary>
        /// Set ScannedPositionsToShopButton + EmptyScannedPositionsButton or CallShopButton visibility
        /// </summary>
        private void SetScannedPositionsToShopButtonAndEmptyListButtonEnabledState()
        {
            if (PositionsTabControl.SelectedIndex == 0)
            {
                ScannedPositionsToShopButton.Visible = true;
                ScannedPositionsToShopButton.Enabled = true;
                EmptyScannedPositionsButton.Visible = true;
                EmptyScannedPositionsButton.Enabled = true;
                CallShopButton.Visible = false;
            }
            else
            {
                CallShopButton.Visible = true;
                CallShopButton.Enabled = true;
                ScannedPositionsToShopButton.Visible = false;
                EmptyScannedPositionsButton.Visible = false;
            }
        }




        /// <summary>
        /// Button: "Liste Leeren", empty all ScannedPositions
        /// </summary>
        private void EmptyScannedPositionsButton_Click(object sender, EventArgs e)
        {
            ClearScannedPositions();
        }
        #endregion



        /// <summary>
        /// Empty scannedPositions list
        /// </summary>
        private void ClearScannedPositions()
        {
            if (ScannedPositions!=null)
            {
                ScannedPositions.Clear();
            }
            ScannedPositionsListView.Items.Clear();
        }




        /// <summary>
        /// Empty transmitted scannedPositions list
        /// </summary>
        private void ClearTransmittedToShopScannedPositions()
        {
            if (ScannedPositions != null)
            {
                List<ScanPosition> transmittedPositions = new List<ScanPosition>();
                foreach (ScanPosition scanPosition in ScannedPositions)
                {
                    if(scanPosition.TransmittedToShop)
                    {
                        transmittedPositions.Add(scanPosition);
                    }
                }
                if(transmittedPositions.Count>0)
                {
                    foreach (ScanPosition scanPosition in transmittedPositions)
                    {
                        ScannedPositions.Remove(scanPosition);
                    }
                }

                FillScannedPositions();
            }
        }


        
        /// <summary>
        /// Delete selected product position from cart
        /// </summary>
        private async void DeleteSelectedCartPositionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.ContextMenuStrip contextMenuStrip = (System.Windows.Forms.ContextMenuStrip)((System.Windows.Forms.ToolStripMenuItem)sender).Owner;
            System.Windows.Forms.ListView listView = (System.Windows.Forms.ListView)contextMenuStrip.SourceControl;
            TabPage tabPage = (TabPage)listView.Parent;

            if (listView.SelectedItems.Count > 0)
            {
                this.Cursor = Cursors.WaitCursor;
                List<int> positionNumbers = new List<int>();
                foreach (Object lvCartPosition in listView.SelectedItems)
                {
                    OrderEntry orderEntry = (OrderEntry)((ListViewItem)lvCartPosition).Tag;
                    positionNumbers.Add(orderEntry.EntryNumber);
                }

                if (await this.ShopService.DeleteProductsFromCart((string)tabPage.Tag, positionNumbers.ToArray()))
                {
                    foreach (Object lvCartPosition in listView.SelectedItems)
                    {
                        listView.Items.Remove((ListViewItem)lvCartPosition);
                    }
                    await UpdateCurrentCart();
                }

                this.Cursor = Cursors.Default;
            }
        }




        /// <summary>
        /// Sync scanned position with ShopService
        /// </summary>
        private async void SyncScannedPositionsWithShop(bool noCache=false)
        {
            if (this.ScannedPositions!=null)
            { 
                this.Cursor = Cursors.WaitCursor;

                try
                {
                    Dictionary< string, Product> productBuffer = new Dictionary<string, Product>();


                    // A copy is walked, so positions added or deleted while a request is awaited
                    // do not end the loop; added ones are synced by the call that follows.
                    foreach (ScanPosition position in this.ScannedPositions.ToList())
                    {
                        if(!noCache && position.LatestShopSync != new DateTime() 
                            && position.LatestShopSync>=DateTime.Now.AddDays(-1))
                        {
                            continue;
                        }

                        Product product;

                        if(productBuffer.ContainsKey(position.Number))
                        { 
                            product = productBuffer[position.Number];
                        }
                        else
                        { 
                            product = await this.ShopService.GetProduct(position.Number);
                            productBuffer.Add(position.Number, product);
                        }

                        if (product != null)
                        {
                            position.Description = product.Name;
                            if (position.Quantity == 0)
                            {
                                position.Quantity = product.Quantity;
                            }
                            if (position.Quantity == 0)
                            {
                                position.Quantity = 1;
                            }
                            position.Exists = true;
                        }
                        else
                        {
                            position.Exists = false;
                        }

                        position.LatestShopSync = DateTime.Now;
                        UpdateScanPositionInScannedPositionsListview(position);
                    }
                }
                catch(Exception e)
                {
                    Console.Write("An error occured in SyncScannedPositionsWithShop: {0}", e.Message);
                }


                this.Cursor = Cursors.Default;
            }
        }




        /// <summary>
        /// Get list of valid costcenters
        /// </summary>
        private async Task<bool> GetCostCenters()
        {
            bool result = false;
            if (SalesRepMode)
            {
                List<string> customerNumberList = new List<string>();
                if (ScannedPositions != null)
                {
                    foreach (ScanPosition scanPosition in ScannedPositions)
                    {
                        if (scanPosition.CustomerNumber.Length > 0 && !customerNumberList.Contains(scanPosition.CustomerNumber))
                        {
                            customerNumberList.Add(scanPosition.CustomerNumber);
                        }
                    }
                }

                if (customerNumberList.Count > 0)
                {
                    ShopService asmShopService = null;

                    CustomerCostCenters = new Dictionary<Tuple<string, string>, CostCenter>();
                    foreach (string customerNumber in customerNumberList)
                    {
                        string asmUsername = customerNumber + "_" + this.ShopService.Username;
                        asmShopService = new ShopService
                        {
                            Username = asmUsername
                        };
                        asmShopService.Message += AddMessage;

                        if (await asmShopService.GetAccessToken(asmUsername, StringExtensions.Decrypt(Settings.Default.SalesRepLogin, "ENCRYPTION_KEY_PLACEHOLDER")))
                        {
                            Dictionary<string, CostCenter> fetchedCostCenters = await asmShopService.GetCostCenters();
                            foreach (var fetchedCostCenter in fetchedCostCenters)
                            {
                                CustomerCostCenters.Add(new Tuple<string, string>(customerNumber, fetchedCostCenter.Key), fetchedCostCenter.Value);
                            }

                            Console.WriteLine("Cost-centers customer {0}: {1}", customerNumber, fetchedCostCenters.Count);
                        }
                    }
                    result = true;
                }
            }
            else
            {
                CostCenters = await this.ShopService.GetCostCenters();
                UpdateScannedPositionsListViewColumns();
                if (ScannedPositions != null)
                {
                    foreach (ScanPosition scanPosition in ScannedPositions)
                    {
                        UpdateScanPositionInScannedPositionsListview(scanPosition);
                    }
                }
                result = true;
            }
            return result;
        }




        /// <summary>
        /// Add Columns for costcenter, customernumber
        /// </summary>
        private void UpdateScannedPositionsListViewColumns()
        {
            if (SalesRepMode)
            {
                if (!ScannedPositionsListView.Columns.ContainsKey("CostCenterColumn"))
                {
                    ColumnHeader costCenterColumn = new ColumnHeader();
                    costCenterColumn.Name = "CostCenterColumn";
                    costCenterColumn.Text = LocalRM.GetString("strCostCenter");
                    costCenterColumn.Width = 120;

                    ScannedPositionsListView.Columns.Add(costCenterColumn);
                }
                if (!ScannedPositionsListView.Columns.ContainsKey("CustomerNumberColumn"))
                {
                    ColumnHeader customerNumberColumn = new ColumnHeader();
                    customerNumberColumn.Name = "CustomerNumberColumn";
                    customerNumberColumn.Text = LocalRM.GetString("strCustomerNumber");
                    customerNumberColumn.Width = 120;

                    ScannedPositionsListView.Columns.Add(customerNumberColumn);
                }
            }
            else if (this.CostCenters != null && this.CostCenters.Count() > 0)
            {
                if (!ScannedPositionsListView.Columns.ContainsKey("CostCenterColumn"))
                {
                    ColumnHeader costCenterColumn = new ColumnHeader();
                    costCenterColumn.Name = "CostCenterColumn";
                    costCenterColumn.Text = LocalRM.GetString("strCostCenter");
                    costCenterColumn.Width = 120;

                    ScannedPositionsListView.Columns.Add(costCenterColumn);
                }
            }
            else
            {
                if (ScannedPositionsListView.Columns.ContainsKey("CostCenterColumn"))
                {
                    ScannedPositionsListView.Columns.RemoveByKey("CostCenterColumn");
                }
                if (ScannedPositionsListView.Columns.ContainsKey("CustomerNumberColumn"))
                {
                    ScannedPositionsListView.Columns.RemoveByKey("CustomerNumberColumn");
                }
            }
        }




        /// <summary>
        /// Sync all scanned positions with shop, ignoring the last sync time
        /// </summary>
        private void SyncPositionsWithShopToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SyncScannedPositionsWithShop(true);
        }



        /// <summary>
        /// Call Shop
        /// </summary>
        private void RentaRioLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            CallShop();
        }




        /// <summary>
        /// Call Shop
        /// </summary>
        private void CallShopButton_Click(object sender, EventArgs e)
        {
            CallShop();
        }




        /// <summary>
        /// Call Shop (Website)
        /// </summary>
        private void CallShop()
        {
            if (SalesRepMode)
            {
                OpenUrl("https://" + Settings.Default.ShopServerUrlRelease + "?asm=true");
            }
            else
            {
                OpenUrl("https://" + Settings.Default.ShopServerUrlRelease + "/checkout");
            }
        }




        /// <summary>
        /// Open url in the system's browser (xdg-open on Unix, shell execute elsewhere)
        /// </summary>
        private void OpenUrl(string url)
        {
            if (Environment.OSVersion.Platform == PlatformID.Unix)
            {
                Process.Start(new ProcessStartInfo("xdg-open", url) { UseShellExecute = false });
            }
            else
            {
                Process.Start(new ProcessStartInfo { FileName = url, UseShellExecute = true });
            }
        }




        #region *** AddScannnedPositions ***

        /// <summary>
        /// Insert all position strings
        /// </summary>
        private void AddScannnedPositions(List<string> positionStrings)
        {
            if (ScannedPositions==null)
            {
                ScannedPositions = new ScanPositionList();
            }

            string customerNumber = "";
            string costCenter = "";

            if (SalesRepMode && positionStrings.Count > 0 && !positionStrings[0].StartsWith("KD:"))
            {
                // No Scan of customer-barcode, then we need a customer number
                if (InputDialog.ShowInputDialog(LocalRM.GetString("strInsertCustomerNumber"), LocalRM.GetString("strForgottenCustomerNumberInsertCustomerNumber"), ref customerNumber) == DialogResult.OK)
                {
                    positionStrings.Insert(0, "KD:" + customerNumber);
                }
            }

            foreach (string positionString in positionStrings)
            {
                if (positionString.Length > 0)
                {
                    if (positionString.StartsWith("KD:"))
                    {
                        customerNumber = positionString.Substring(3);
                        costCenter = "";
                        continue;
                    }
                    if (positionString.StartsWith("KS:"))
                    {
                        costCenter = positionString.Substring(3);
                        continue;
                    }

                    ScanPosition scannedPosition = positionString.ToScanPosition();
                    scannedPosition.CustomerNumber = customerNumber;
                    scannedPosition.CostCenter = costCenter;
                    ScannedPositions.Add(scannedPosition);
                }
            }
            FillScannedPositions();
            SyncScannedPositionsWithShop();
        }

        #endregion /*** AddScannnedPositions ***/




        /// <summary>
        /// Check if SalesRepMode is enabled and sets form text 
        /// </summary>
        private void CheckSalesRepModeAndSetFormText()
        {
            if (SalesRepMode)
            {
                this.Text = Application.ProductName + " ADM-Modus";
            }
            else
            {
                this.Text = Application.ProductName;
            }
            UpdateScannedPositionsListViewColumns();
        }



        /// <summary>
        /// Add all scanned positions to shop
        /// </summary>
        private async Task<bool> AddScannedPositionsToShopCart()
        {
            bool result = false;
            if (ScannedPositions != null && ScannedPositions.Count > 0)
            {
                this.Cursor = Cursors.WaitCursor;
                if (SalesRepMode)
                {
                    List<string> customerNumberList = new List<string>();

                    foreach (ScanPosition scanPosition in ScannedPositions)
                    {
                        if(scanPosition.CustomerNumber.Length>0 && !customerNumberList.Contains(scanPosition.CustomerNumber))
                        { 
                            customerNumberList.Add(scanPosition.CustomerNumber);
                        }
                    }


                    if (customerNumberList.Count > 0)
                    {
                        ShopService asmShopService = null;



                        foreach ( string customerNumber in customerNumberList)
                        {
                            string asmUsername = customerNumber + "_" + this.ShopService.Username;

                            List<ScanPosition> customerScannedPosition = new List<ScanPosition>();

                            foreach (ScanPosition scanPosition in ScannedPositions)
                            {
                                if(scanPosition.CustomerNumber==customerNumber)
                                { 
                                    customerScannedPosition.Add(scanPosition);
                                }
                            }


                            Console.WriteLine("ADM AddCart Login {0}", asmUsername);
                            asmShopService = new ShopService
                            {
                                Username = asmUsername
                            };
                            asmShopService.Message += AddMessage;

                            if (await asmShopService.GetAccessToken(asmUsername, StringExtensions.Decrypt(Settings.Default.SalesRepLogin, "ENCRYPTION_KEY_PLACEHOLDER")))
                            {
                                Cart cart = await asmShopService.GetCustomerCurrentCart();
                                if (cart == null)
                                {
                                    if (await asmShopService.CreateUserCart())
                                    {
                                        cart = await asmShopService.GetCustomerCurrentCart();
                                    }
                                    else
                                    {
                                        AddMessage(null, new MessageEventArgs(LocalRM.GetString("strCouldNotCreateCart")));

                                        Console.WriteLine("Could not create cart");
                                    }
                                }

                                if (cart != null)
                                {
                                    if (await asmShopService.AddScanPositionsToCart(cart.Id, customerScannedPosition))
                                    {
                                        AddMessage(null, new MessageEventArgs(string.Format(LocalRM.GetString("strSucessfullyAddedPositionsToCustomerBasket"), customerNumber, customerScannedPosition.Count)));

                                        Console.WriteLine("Sucessfully added positions");
                                    }
                                    else
                                    {
                                        AddMessage(null, new MessageEventArgs(string.Format(LocalRM.GetString("strCouldNotAddPositionsToCustomerBasket"), customerNumber, customerScannedPosition.Count)));

                                        Console.WriteLine("Adding positions not successful");
                                    }
                                }
                                else
                                {
                                    AddMessage(null, new MessageEventArgs(LocalRM.GetString("strCouldNotGetCurrentCart")));

                                    Console.WriteLine("Could not get current cart");
                                }
                            }
                            asmShopService = null;
                        }
                    }
                    result = true;
                }
                else
                {
                    if (ShopCarts == null || ShopCarts.Count == 0)
                    {
                        if (!await this.ShopService.CreateUserCart())
                        {
                            this.Cursor = Cursors.Default;
                            return false;
                        }
                        await GetAndDisplayCurrentCart();
                    }

                    if (PositionsTabControl.TabPages.Count > 1)
                    {
                        string cartId = (string)PositionsTabControl.TabPages[1].Tag;

                        if (await this.ShopService.AddScanPositionsToCart(cartId, ScannedPositions))
                        {
                            await GetAndDisplayCurrentCart();
                        }
                    }

                    if(Settings.Default.EmptyListAfterOrderTransmission)
                    {
                        ClearTransmittedToShopScannedPositions();
                    }
                }


                this.Cursor = Cursors.Default;
            }
            return result;
        }

        #endregion /*** Positions and Status ***/

        #endregion /*** Shop related ***




        #region *** ScannedPositionsContextMenuStrip ***

        private void ScannedPositionsContextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ChangeCostCenterToolStripMenuItem.DropDownItems.Clear();

            if(!SalesRepMode)
            { 
                // Applies only for non sales-rep-mode
                if (this.CostCenters != null)
                {
                    foreach (KeyValuePair<string, CostCenter> entry in this.CostCenters)
                    {
                        ToolStripMenuItem toolStripMenuItem = new ToolStripMenuItem();
                        toolStripMenuItem.Text = entry.Value.Name;
                        toolStripMenuItem.Tag = entry.Key;
                        toolStripMenuItem.Click += new EventHandler(ChangeCostCenterToolStripMenuItem_Clicked);

                        ChangeCostCenterToolStripMenuItem.DropDownItems.Add(toolStripMenuItem);
                    }
                    ChangeCostCenterToolStripMenuItem.Visible = true;
                }
                else
                {
                    ChangeCostCenterToolStripMenuItem.Visible = false;
                }
            }
        }

        private void ChangeCostCenterToolStripMenuItem_Clicked(object sender, EventArgs e)
        {
            ToolStripMenuItem toolStripMenuItem = (ToolStripMenuItem)sender;

            foreach (ListViewItem item in ScannedPositionsListView.Items)
            {
                if (item.Selected)
                {
                    ((ScanPosition)item.Tag).CostCenter = toolStripMenuItem.Tag.ToString();
                    item.SubItems[3].Text = toolStripMenuItem.Text;
                }
            }
        }
        #endregion /*** ScannedPositionsContextMenuStrip ****/



        /// <summary>
        /// About
        /// </summary>
        private void HelpAboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string message = "GarraTix V " + Application.ProductVersion;

            WebProxy proxy = new WebProxy();
            proxy.Credentials = System.Net.WebRequest.GetSystemWebProxy().Credentials;

            if (proxy != null)
            {
                message += "\n\nProxy:" + proxy.Address;
            }

            MessageBox.Show(message, "Info über GarraTix", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }


    }
}
