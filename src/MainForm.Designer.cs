namespace GarraTix
{
    partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.LogoPictureBox = new System.Windows.Forms.PictureBox();
            this.ScanShopLogoPictureBox = new System.Windows.Forms.PictureBox();
            this.TopBarPictureBox = new System.Windows.Forms.PictureBox();
            this.ScannedPositionsContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ViewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ViewListToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ViewDetailsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SortOrderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SortOrderByArticleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SortOrderByArticleAscendingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SortOrderByArticleDescendingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SortOrderByArticleOrderScannerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.DeleteSelectedPositionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.DeleteAllPositionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ScannedPositionsListviewContextMenuSeparator3ToolStripMenuItem = new System.Windows.Forms.ToolStripSeparator();
            this.SyncPositionsWithShopToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ChangeCostCenterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ScannedPositionsListviewContextMenuSeparator2ToolStripMenuItem = new System.Windows.Forms.ToolStripSeparator();
            this.AddPositionToCartToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ScannedPositionsListviewContextMenuSeparatortoolStripMenuItem = new System.Windows.Forms.ToolStripSeparator();
            this.InsertScanPositionsFromClipboardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.QuitButton = new System.Windows.Forms.Button();
            this.ReadScannerButton = new System.Windows.Forms.Button();
            this.ScannedPositionsToShopButton = new System.Windows.Forms.Button();
            this.EmptyScannedPositionsButton = new System.Windows.Forms.Button();
            this.MainMenuMenuStrip = new System.Windows.Forms.MenuStrip();
            this.FileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.FileNewShopAccessTokenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.FileSeparator2ToolStripMenuItem = new System.Windows.Forms.ToolStripSeparator();
            this.FileSettingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.FileSeparator1ToolStripMenuItem = new System.Windows.Forms.ToolStripSeparator();
            this.FileQuitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.CartPositionsContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.SelectedCartPositionShowUrlToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripSeparator1MenuItem = new System.Windows.Forms.ToolStripSeparator();
            this.DeleteSelectedCartPositionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.CallShopButton = new System.Windows.Forms.Button();
            this.RentaRioLinkLabel = new System.Windows.Forms.LinkLabel();
            this.PositionsAndStatusSplitContainer = new System.Windows.Forms.SplitContainer();
            this.PositionsTabControl = new System.Windows.Forms.TabControl();
            this.ScannedPositionsTabPage = new System.Windows.Forms.TabPage();
            this.ScannedPositionsListView = new System.Windows.Forms.ListView();
            this.ArticleNumberColumnHeader = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.ArticleDescriptionColumnHeader = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.ArticleQuantityColumnHeader = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.CurrentCartPositionsTabPage = new System.Windows.Forms.TabPage();
            this.CurrentCartPositionsListView = new System.Windows.Forms.ListView();
            this.CurrentCartPositionsPositionNumberColumnHeader = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.CurrentCartPositionsProductNumberColumnHeader = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.CurrentCartPositionsProductNameColumnHeader = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.CurrentCartPositionsQuantityColumnHeader = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.CurrentCartPositionsTotalPriceColumnHeader = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.StatusListBox = new System.Windows.Forms.ListBox();
            this.HelpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.HelpAboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.DebugToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.DebugGetCustomerCartsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.DebugSearchArticlesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.DebugGetCustomerCurrentCartToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.LogoPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ScanShopLogoPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TopBarPictureBox)).BeginInit();
            this.ScannedPositionsContextMenuStrip.SuspendLayout();
            this.MainMenuMenuStrip.SuspendLayout();
            this.CartPositionsContextMenuStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PositionsAndStatusSplitContainer)).BeginInit();
            this.PositionsAndStatusSplitContainer.Panel1.SuspendLayout();
            this.PositionsAndStatusSplitContainer.Panel2.SuspendLayout();
            this.PositionsAndStatusSplitContainer.SuspendLayout();
            this.PositionsTabControl.SuspendLayout();
            this.ScannedPositionsTabPage.SuspendLayout();
            this.CurrentCartPositionsTabPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // LogoPictureBox
            // 
            resources.ApplyResources(this.LogoPictureBox, "LogoPictureBox");
            this.LogoPictureBox.Name = "LogoPictureBox";
            this.LogoPictureBox.TabStop = false;
            // 
            // ScanShopLogoPictureBox
            // 
            resources.ApplyResources(this.ScanShopLogoPictureBox, "ScanShopLogoPictureBox");
            this.ScanShopLogoPictureBox.Name = "ScanShopLogoPictureBox";
            this.ScanShopLogoPictureBox.TabStop = false;
            // 
            // TopBarPictureBox
            // 
            resources.ApplyResources(this.TopBarPictureBox, "TopBarPictureBox");
            this.TopBarPictureBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(27)))), ((int)(((byte)(30)))), ((int)(((byte)(165)))));
            this.TopBarPictureBox.Name = "TopBarPictureBox";
            this.TopBarPictureBox.TabStop = false;
            // 
            // ScannedPositionsContextMenuStrip
            // 
            this.ScannedPositionsContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ViewToolStripMenuItem,
            this.SortOrderToolStripMenuItem,
            this.DeleteSelectedPositionsToolStripMenuItem,
            this.DeleteAllPositionsToolStripMenuItem,
            this.ScannedPositionsListviewContextMenuSeparator3ToolStripMenuItem,
            this.SyncPositionsWithShopToolStripMenuItem,
            this.ChangeCostCenterToolStripMenuItem,
            this.ScannedPositionsListviewContextMenuSeparator2ToolStripMenuItem,
            this.AddPositionToCartToolStripMenuItem,
            this.ScannedPositionsListviewContextMenuSeparatortoolStripMenuItem,
            this.InsertScanPositionsFromClipboardToolStripMenuItem});
            this.ScannedPositionsContextMenuStrip.Name = "PositionsListViewContextMenuStrip";
            resources.ApplyResources(this.ScannedPositionsContextMenuStrip, "ScannedPositionsContextMenuStrip");
            this.ScannedPositionsContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.ScannedPositionsContextMenuStrip_Opening);
            // 
            // ViewToolStripMenuItem
            // 
            this.ViewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ViewListToolStripMenuItem,
            this.ViewDetailsToolStripMenuItem});
            this.ViewToolStripMenuItem.Name = "ViewToolStripMenuItem";
            resources.ApplyResources(this.ViewToolStripMenuItem, "ViewToolStripMenuItem");
            // 
            // ViewListToolStripMenuItem
            // 
            this.ViewListToolStripMenuItem.Name = "ViewListToolStripMenuItem";
            resources.ApplyResources(this.ViewListToolStripMenuItem, "ViewListToolStripMenuItem");
            this.ViewListToolStripMenuItem.Click += new System.EventHandler(this.ViewListToolStripMenuItem_Click);
            // 
            // ViewDetailsToolStripMenuItem
            // 
            this.ViewDetailsToolStripMenuItem.Name = "ViewDetailsToolStripMenuItem";
            resources.ApplyResources(this.ViewDetailsToolStripMenuItem, "ViewDetailsToolStripMenuItem");
            this.ViewDetailsToolStripMenuItem.Click += new System.EventHandler(this.ViewDetailsToolStripMenuItem_Click);
            // 
            // SortOrderToolStripMenuItem
            // 
            this.SortOrderToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.SortOrderByArticleToolStripMenuItem,
            this.SortOrderByArticleOrderScannerToolStripMenuItem});
            this.SortOrderToolStripMenuItem.Name = "SortOrderToolStripMenuItem";
            resources.ApplyResources(this.SortOrderToolStripMenuItem, "SortOrderToolStripMenuItem");
            // 
            // SortOrderByArticleToolStripMenuItem
            // 
            this.SortOrderByArticleToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.SortOrderByArticleAscendingToolStripMenuItem,
            this.SortOrderByArticleDescendingToolStripMenuItem});
            this.SortOrderByArticleToolStripMenuItem.Name = "SortOrderByArticleToolStripMenuItem";
            resources.ApplyResources(this.SortOrderByArticleToolStripMenuItem, "SortOrderByArticleToolStripMenuItem");
            // 
            // SortOrderByArticleAscendingToolStripMenuItem
            // 
            this.SortOrderByArticleAscendingToolStripMenuItem.Name = "SortOrderByArticleAscendingToolStripMenuItem";
            resources.ApplyResources(this.SortOrderByArticleAscendingToolStripMenuItem, "SortOrderByArticleAscendingToolStripMenuItem");
            this.SortOrderByArticleAscendingToolStripMenuItem.Click += new System.EventHandler(this.SortOrderByArticleAscendingToolStripMenuItem_Click);
            // 
            // SortOrderByArticleDescendingToolStripMenuItem
            // 
            this.SortOrderByArticleDescendingToolStripMenuItem.Name = "SortOrderByArticleDescendingToolStripMenuItem";
            resources.ApplyResources(this.SortOrderByArticleDescendingToolStripMenuItem, "SortOrderByArticleDescendingToolStripMenuItem");
            this.SortOrderByArticleDescendingToolStripMenuItem.Click += new System.EventHandler(this.SortOrderByArticleDescendingToolStripMenuItem_Click);
            // 
            // SortOrderByArticleOrderScannerToolStripMenuItem
            // 
            this.SortOrderByArticleOrderScannerToolStripMenuItem.Name = "SortOrderByArticleOrderScannerToolStripMenuItem";
            resources.ApplyResources(this.SortOrderByArticleOrderScannerToolStripMenuItem, "SortOrderByArticleOrderScannerToolStripMenuItem");
            this.SortOrderByArticleOrderScannerToolStripMenuItem.Click += new System.EventHandler(this.SortOrderByArticleOrderScannerToolStripMenuItem_Click);
            // 
            // DeleteSelectedPositionsToolStripMenuItem
            // 
            this.DeleteSelectedPositionsToolStripMenuItem.Name = "DeleteSelectedPositionsToolStripMenuItem";
            resources.ApplyResources(this.DeleteSelectedPositionsToolStripMenuItem, "DeleteSelectedPositionsToolStripMenuItem");
            this.DeleteSelectedPositionsToolStripMenuItem.Click += new System.EventHandler(this.DeleteSelectedPositionsToolStripMenuItem_Click);
            // 
            // DeleteAllPositionsToolStripMenuItem
            // 
            this.DeleteAllPositionsToolStripMenuItem.Name = "DeleteAllPositionsToolStripMenuItem";
            resources.ApplyResources(this.DeleteAllPositionsToolStripMenuItem, "DeleteAllPositionsToolStripMenuItem");
            this.DeleteAllPositionsToolStripMenuItem.Click += new System.EventHandler(this.DeleteAllPositionsToolStripMenuItem_Click);
            // 
            // ScannedPositionsListviewContextMenuSeparator3ToolStripMenuItem
            // 
            this.ScannedPositionsListviewContextMenuSeparator3ToolStripMenuItem.Name = "ScannedPositionsListviewContextMenuSeparator3ToolStripMenuItem";
            resources.ApplyResources(this.ScannedPositionsListviewContextMenuSeparator3ToolStripMenuItem, "ScannedPositionsListviewContextMenuSeparator3ToolStripMenuItem");
            // 
            // SyncPositionsWithShopToolStripMenuItem
            // 
            this.SyncPositionsWithShopToolStripMenuItem.Name = "SyncPositionsWithShopToolStripMenuItem";
            resources.ApplyResources(this.SyncPositionsWithShopToolStripMenuItem, "SyncPositionsWithShopToolStripMenuItem");
            this.SyncPositionsWithShopToolStripMenuItem.Click += new System.EventHandler(this.SyncPositionsWithShopToolStripMenuItem_Click);
            // 
            // ChangeCostCenterToolStripMenuItem
            // 
            this.ChangeCostCenterToolStripMenuItem.Name = "ChangeCostCenterToolStripMenuItem";
            resources.ApplyResources(this.ChangeCostCenterToolStripMenuItem, "ChangeCostCenterToolStripMenuItem");
            // 
            // ScannedPositionsListviewContextMenuSeparator2ToolStripMenuItem
            // 
            this.ScannedPositionsListviewContextMenuSeparator2ToolStripMenuItem.Name = "ScannedPositionsListviewContextMenuSeparator2ToolStripMenuItem";
            resources.ApplyResources(this.ScannedPositionsListviewContextMenuSeparator2ToolStripMenuItem, "ScannedPositionsListviewContextMenuSeparator2ToolStripMenuItem");
            // 
            // AddPositionToCartToolStripMenuItem
            // 
            this.AddPositionToCartToolStripMenuItem.Name = "AddPositionToCartToolStripMenuItem";
            resources.ApplyResources(this.AddPositionToCartToolStripMenuItem, "AddPositionToCartToolStripMenuItem");
            this.AddPositionToCartToolStripMenuItem.Click += new System.EventHandler(this.AddPositionToCartToolStripMenuItem_Click);
            // 
            // ScannedPositionsListviewContextMenuSeparatortoolStripMenuItem
            // 
            this.ScannedPositionsListviewContextMenuSeparatortoolStripMenuItem.Name = "ScannedPositionsListviewContextMenuSeparatortoolStripMenuItem";
            resources.ApplyResources(this.ScannedPositionsListviewContextMenuSeparatortoolStripMenuItem, "ScannedPositionsListviewContextMenuSeparatortoolStripMenuItem");
            // 
            // InsertScanPositionsFromClipboardToolStripMenuItem
            // 
            this.InsertScanPositionsFromClipboardToolStripMenuItem.Name = "InsertScanPositionsFromClipboardToolStripMenuItem";
            resources.ApplyResources(this.InsertScanPositionsFromClipboardToolStripMenuItem, "InsertScanPositionsFromClipboardToolStripMenuItem");
            this.InsertScanPositionsFromClipboardToolStripMenuItem.Click += new System.EventHandler(this.InsertScanPositionsFromClipboardToolStripMenuItem_Click);
            // 
            // QuitButton
            // 
            resources.ApplyResources(this.QuitButton, "QuitButton");
            this.QuitButton.Name = "QuitButton";
            this.QuitButton.UseVisualStyleBackColor = true;
            this.QuitButton.Click += new System.EventHandler(this.QuitButton_Click);
            // 
            // ReadScannerButton
            // 
            resources.ApplyResources(this.ReadScannerButton, "ReadScannerButton");
            this.ReadScannerButton.Name = "ReadScannerButton";
            this.ReadScannerButton.UseVisualStyleBackColor = true;
            this.ReadScannerButton.Click += new System.EventHandler(this.ReadScannerButton_Click);
            // 
            // ScannedPositionsToShopButton
            // 
            resources.ApplyResources(this.ScannedPositionsToShopButton, "ScannedPositionsToShopButton");
            this.ScannedPositionsToShopButton.Name = "ScannedPositionsToShopButton";
            this.ScannedPositionsToShopButton.UseVisualStyleBackColor = true;
            this.ScannedPositionsToShopButton.Click += new System.EventHandler(this.ScannedPositionsToShopButton_Click);
            // 
            // EmptyScannedPositionsButton
            // 
            resources.ApplyResources(this.EmptyScannedPositionsButton, "EmptyScannedPositionsButton");
            this.EmptyScannedPositionsButton.Name = "EmptyScannedPositionsButton";
            this.EmptyScannedPositionsButton.UseVisualStyleBackColor = true;
            this.EmptyScannedPositionsButton.Click += new System.EventHandler(this.EmptyScannedPositionsButton_Click);
            // 
            // MainMenuMenuStrip
            // 
            resources.ApplyResources(this.MainMenuMenuStrip, "MainMenuMenuStrip");
            this.MainMenuMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.FileToolStripMenuItem,
            this.HelpToolStripMenuItem,
            this.DebugToolStripMenuItem});
            this.MainMenuMenuStrip.Name = "MainMenuMenuStrip";
            // 
            // FileToolStripMenuItem
            // 
            this.FileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.FileNewShopAccessTokenToolStripMenuItem,
            this.FileSeparator2ToolStripMenuItem,
            this.FileSettingsToolStripMenuItem,
            this.FileSeparator1ToolStripMenuItem,
            this.FileQuitToolStripMenuItem});
            this.FileToolStripMenuItem.Name = "FileToolStripMenuItem";
            resources.ApplyResources(this.FileToolStripMenuItem, "FileToolStripMenuItem");
            // 
            // FileNewShopAccessTokenToolStripMenuItem
            // 
            this.FileNewShopAccessTokenToolStripMenuItem.Name = "FileNewShopAccessTokenToolStripMenuItem";
            resources.ApplyResources(this.FileNewShopAccessTokenToolStripMenuItem, "FileNewShopAccessTokenToolStripMenuItem");
            this.FileNewShopAccessTokenToolStripMenuItem.Click += new System.EventHandler(this.FileNewShopAccessTokenToolStripMenuItem_Click);
            // 
            // FileSeparator2ToolStripMenuItem
            // 
            this.FileSeparator2ToolStripMenuItem.Name = "FileSeparator2ToolStripMenuItem";
            resources.ApplyResources(this.FileSeparator2ToolStripMenuItem, "FileSeparator2ToolStripMenuItem");
            // 
            // FileSettingsToolStripMenuItem
            // 
            this.FileSettingsToolStripMenuItem.Name = "FileSettingsToolStripMenuItem";
            resources.ApplyResources(this.FileSettingsToolStripMenuItem, "FileSettingsToolStripMenuItem");
            this.FileSettingsToolStripMenuItem.Click += new System.EventHandler(this.FileSettingsToolStripMenuItem_Click);
            // 
            // FileSeparator1ToolStripMenuItem
            // 
            this.FileSeparator1ToolStripMenuItem.Name = "FileSeparator1ToolStripMenuItem";
            resources.ApplyResources(this.FileSeparator1ToolStripMenuItem, "FileSeparator1ToolStripMenuItem");
            // 
            // FileQuitToolStripMenuItem
            // 
            this.FileQuitToolStripMenuItem.Name = "FileQuitToolStripMenuItem";
            resources.ApplyResources(this.FileQuitToolStripMenuItem, "FileQuitToolStripMenuItem");
            this.FileQuitToolStripMenuItem.Click += new System.EventHandler(this.FileQuitToolStripMenuItem_Click);
            // 
            // CartPositionsContextMenuStrip
            // 
            this.CartPositionsContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.SelectedCartPositionShowUrlToolStripMenuItem,
            this.ToolStripSeparator1MenuItem,
            this.DeleteSelectedCartPositionToolStripMenuItem});
            this.CartPositionsContextMenuStrip.Name = "CurrentCartPositionsContextMenuStrip";
            resources.ApplyResources(this.CartPositionsContextMenuStrip, "CartPositionsContextMenuStrip");
            // 
            // SelectedCartPositionShowUrlToolStripMenuItem
            // 
            this.SelectedCartPositionShowUrlToolStripMenuItem.Name = "SelectedCartPositionShowUrlToolStripMenuItem";
            resources.ApplyResources(this.SelectedCartPositionShowUrlToolStripMenuItem, "SelectedCartPositionShowUrlToolStripMenuItem");
            this.SelectedCartPositionShowUrlToolStripMenuItem.Click += new System.EventHandler(this.SelectedCartPositionShowUrlToolStripMenuItem_Click);
            // 
            // ToolStripSeparator1MenuItem
            // 
            this.ToolStripSeparator1MenuItem.Name = "ToolStripSeparator1MenuItem";
            resources.ApplyResources(this.ToolStripSeparator1MenuItem, "ToolStripSeparator1MenuItem");
            // 
            // DeleteSelectedCartPositionToolStripMenuItem
            // 
            this.DeleteSelectedCartPositionToolStripMenuItem.Name = "DeleteSelectedCartPositionToolStripMenuItem";
            resources.ApplyResources(this.DeleteSelectedCartPositionToolStripMenuItem, "DeleteSelectedCartPositionToolStripMenuItem");
            this.DeleteSelectedCartPositionToolStripMenuItem.Click += new System.EventHandler(this.DeleteSelectedCartPositionToolStripMenuItem_Click);
            // 
            // CallShopButton
            // 
            resources.ApplyResources(this.CallShopButton, "CallShopButton");
            this.CallShopButton.Name = "CallShopButton";
            this.CallShopButton.UseVisualStyleBackColor = true;
            this.CallShopButton.Click += new System.EventHandler(this.CallShopButton_Click);
            // 
            // RentaRioLinkLabel
            // 
            resources.ApplyResources(this.RentaRioLinkLabel, "RentaRioLinkLabel");
            this.RentaRioLinkLabel.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(27)))), ((int)(((byte)(30)))), ((int)(((byte)(165)))));
            this.RentaRioLinkLabel.Name = "RentaRioLinkLabel";
            this.RentaRioLinkLabel.TabStop = true;
            this.RentaRioLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.RentaRioLinkLabel_LinkClicked);
            // 
            // PositionsAndStatusSplitContainer
            // 
            resources.ApplyResources(this.PositionsAndStatusSplitContainer, "PositionsAndStatusSplitContainer");
            this.PositionsAndStatusSplitContainer.Name = "PositionsAndStatusSplitContainer";
            // 
            // PositionsAndStatusSplitContainer.Panel1
            // 
            this.PositionsAndStatusSplitContainer.Panel1.Controls.Add(this.PositionsTabControl);
            // 
            // PositionsAndStatusSplitContainer.Panel2
            // 
            this.PositionsAndStatusSplitContainer.Panel2.Controls.Add(this.StatusListBox);
            // 
            // PositionsTabControl
            // 
            this.PositionsTabControl.Controls.Add(this.ScannedPositionsTabPage);
            this.PositionsTabControl.Controls.Add(this.CurrentCartPositionsTabPage);
            resources.ApplyResources(this.PositionsTabControl, "PositionsTabControl");
            this.PositionsTabControl.Name = "PositionsTabControl";
            this.PositionsTabControl.SelectedIndex = 0;
            this.PositionsTabControl.SelectedIndexChanged += new System.EventHandler(this.PositionsTabContol_SelectedIndexChanged);
            // 
            // ScannedPositionsTabPage
            // 
            this.ScannedPositionsTabPage.Controls.Add(this.ScannedPositionsListView);
            resources.ApplyResources(this.ScannedPositionsTabPage, "ScannedPositionsTabPage");
            this.ScannedPositionsTabPage.Name = "ScannedPositionsTabPage";
            this.ScannedPositionsTabPage.UseVisualStyleBackColor = true;
            // 
            // ScannedPositionsListView
            // 
            this.ScannedPositionsListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ArticleNumberColumnHeader,
            this.ArticleDescriptionColumnHeader,
            this.ArticleQuantityColumnHeader});
            this.ScannedPositionsListView.ContextMenuStrip = this.ScannedPositionsContextMenuStrip;
            resources.ApplyResources(this.ScannedPositionsListView, "ScannedPositionsListView");
            this.ScannedPositionsListView.FullRowSelect = true;
            this.ScannedPositionsListView.Name = "ScannedPositionsListView";
            this.ScannedPositionsListView.ShowItemToolTips = true;
            this.ScannedPositionsListView.UseCompatibleStateImageBehavior = false;
            this.ScannedPositionsListView.View = System.Windows.Forms.View.Details;
            // 
            // ArticleNumberColumnHeader
            // 
            resources.ApplyResources(this.ArticleNumberColumnHeader, "ArticleNumberColumnHeader");
            // 
            // ArticleDescriptionColumnHeader
            // 
            resources.ApplyResources(this.ArticleDescriptionColumnHeader, "ArticleDescriptionColumnHeader");
            // 
            // ArticleQuantityColumnHeader
            // 
            resources.ApplyResources(this.ArticleQuantityColumnHeader, "ArticleQuantityColumnHeader");
            // 
            // CurrentCartPositionsTabPage
            // 
            this.CurrentCartPositionsTabPage.Controls.Add(this.CurrentCartPositionsListView);
            resources.ApplyResources(this.CurrentCartPositionsTabPage, "CurrentCartPositionsTabPage");
            this.CurrentCartPositionsTabPage.Name = "CurrentCartPositionsTabPage";
            this.CurrentCartPositionsTabPage.UseVisualStyleBackColor = true;
            // 
            // CurrentCartPositionsListView
            // 
            this.CurrentCartPositionsListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.CurrentCartPositionsPositionNumberColumnHeader,
            this.CurrentCartPositionsProductNumberColumnHeader,
            this.CurrentCartPositionsProductNameColumnHeader,
            this.CurrentCartPositionsQuantityColumnHeader,
            this.CurrentCartPositionsTotalPriceColumnHeader});
            this.CurrentCartPositionsListView.ContextMenuStrip = this.CartPositionsContextMenuStrip;
            resources.ApplyResources(this.CurrentCartPositionsListView, "CurrentCartPositionsListView");
            this.CurrentCartPositionsListView.FullRowSelect = true;
            this.CurrentCartPositionsListView.Name = "CurrentCartPositionsListView";
            this.CurrentCartPositionsListView.UseCompatibleStateImageBehavior = false;
            this.CurrentCartPositionsListView.View = System.Windows.Forms.View.Details;
            // 
            // CurrentCartPositionsPositionNumberColumnHeader
            // 
            resources.ApplyResources(this.CurrentCartPositionsPositionNumberColumnHeader, "CurrentCartPositionsPositionNumberColumnHeader");
            // 
            // CurrentCartPositionsProductNumberColumnHeader
            // 
            resources.ApplyResources(this.CurrentCartPositionsProductNumberColumnHeader, "CurrentCartPositionsProductNumberColumnHeader");
            // 
            // CurrentCartPositionsProductNameColumnHeader
            // 
            resources.ApplyResources(this.CurrentCartPositionsProductNameColumnHeader, "CurrentCartPositionsProductNameColumnHeader");
            // 
            // CurrentCartPositionsQuantityColumnHeader
            // 
            resources.ApplyResources(this.CurrentCartPositionsQuantityColumnHeader, "CurrentCartPositionsQuantityColumnHeader");
            // 
            // CurrentCartPositionsTotalPriceColumnHeader
            // 
            resources.ApplyResources(this.CurrentCartPositionsTotalPriceColumnHeader, "CurrentCartPositionsTotalPriceColumnHeader");
            // 
            // StatusListBox
            // 
            resources.ApplyResources(this.StatusListBox, "StatusListBox");
            this.StatusListBox.FormattingEnabled = true;
            this.StatusListBox.Name = "StatusListBox";
            // 
            // HelpToolStripMenuItem
            // 
            this.HelpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.HelpAboutToolStripMenuItem});
            this.HelpToolStripMenuItem.Name = "HelpToolStripMenuItem";
            resources.ApplyResources(this.HelpToolStripMenuItem, "HelpToolStripMenuItem");
            // 
            // HelpAboutToolStripMenuItem
            // 
            this.HelpAboutToolStripMenuItem.Name = "HelpAboutToolStripMenuItem";
            resources.ApplyResources(this.HelpAboutToolStripMenuItem, "HelpAboutToolStripMenuItem");
            this.HelpAboutToolStripMenuItem.Click += new System.EventHandler(this.HelpAboutToolStripMenuItem_Click);
            // 
            // DebugToolStripMenuItem
            // 
            this.DebugToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.DebugGetCustomerCartsToolStripMenuItem,
            this.DebugSearchArticlesToolStripMenuItem,
            this.DebugGetCustomerCurrentCartToolStripMenuItem});
            this.DebugToolStripMenuItem.Name = "DebugToolStripMenuItem";
            resources.ApplyResources(this.DebugToolStripMenuItem, "DebugToolStripMenuItem");
            // 
            // DebugGetCustomerCartsToolStripMenuItem
            // 
            this.DebugGetCustomerCartsToolStripMenuItem.Name = "DebugGetCustomerCartsToolStripMenuItem";
            resources.ApplyResources(this.DebugGetCustomerCartsToolStripMenuItem, "DebugGetCustomerCartsToolStripMenuItem");
            this.DebugGetCustomerCartsToolStripMenuItem.Click += new System.EventHandler(this.DebugGetCustomerCartsToolStripMenuItem_Click);
            // 
            // DebugSearchArticlesToolStripMenuItem
            // 
            this.DebugSearchArticlesToolStripMenuItem.Name = "DebugSearchArticlesToolStripMenuItem";
            resources.ApplyResources(this.DebugSearchArticlesToolStripMenuItem, "DebugSearchArticlesToolStripMenuItem");
            this.DebugSearchArticlesToolStripMenuItem.Click += new System.EventHandler(this.DebugSearchArticlesToolStripMenuItem_Click);
            // 
            // DebugGetCustomerCurrentCartToolStripMenuItem
            // 
            this.DebugGetCustomerCurrentCartToolStripMenuItem.Name = "DebugGetCustomerCurrentCartToolStripMenuItem";
            resources.ApplyResources(this.DebugGetCustomerCurrentCartToolStripMenuItem, "DebugGetCustomerCurrentCartToolStripMenuItem");
            this.DebugGetCustomerCurrentCartToolStripMenuItem.Click += new System.EventHandler(this.DebugGetCustomerCurrentCartToolStripMenuItem_Click);
            // 
            // MainForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.PositionsAndStatusSplitContainer);
            this.Controls.Add(this.RentaRioLinkLabel);
            this.Controls.Add(this.CallShopButton);
            this.Controls.Add(this.EmptyScannedPositionsButton);
            this.Controls.Add(this.ScannedPositionsToShopButton);
            this.Controls.Add(this.ReadScannerButton);
            this.Controls.Add(this.QuitButton);
            this.Controls.Add(this.TopBarPictureBox);
            this.Controls.Add(this.ScanShopLogoPictureBox);
            this.Controls.Add(this.LogoPictureBox);
            this.Controls.Add(this.MainMenuMenuStrip);
            this.MainMenuStrip = this.MainMenuMenuStrip;
            this.Name = "MainForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_Closing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.LogoPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ScanShopLogoPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TopBarPictureBox)).EndInit();
            this.ScannedPositionsContextMenuStrip.ResumeLayout(false);
            this.MainMenuMenuStrip.ResumeLayout(false);
            this.MainMenuMenuStrip.PerformLayout();
            this.CartPositionsContextMenuStrip.ResumeLayout(false);
            this.PositionsAndStatusSplitContainer.Panel1.ResumeLayout(false);
            this.PositionsAndStatusSplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.PositionsAndStatusSplitContainer)).EndInit();
            this.PositionsAndStatusSplitContainer.ResumeLayout(false);
            this.PositionsTabControl.ResumeLayout(false);
            this.ScannedPositionsTabPage.ResumeLayout(false);
            this.CurrentCartPositionsTabPage.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.Windows.Forms.PictureBox LogoPictureBox;
        private System.Windows.Forms.PictureBox ScanShopLogoPictureBox;
        private System.Windows.Forms.PictureBox TopBarPictureBox;
        private System.Windows.Forms.Button QuitButton;
        private System.Windows.Forms.Button ReadScannerButton;
        private System.Windows.Forms.Button ScannedPositionsToShopButton;
        private System.Windows.Forms.Button EmptyScannedPositionsButton;
        private System.Windows.Forms.MenuStrip MainMenuMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem FileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem FileSettingsToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator FileSeparator1ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem FileQuitToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip ScannedPositionsContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem ViewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ViewListToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ViewDetailsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem SortOrderToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem SortOrderByArticleToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem SortOrderByArticleAscendingToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem SortOrderByArticleDescendingToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem SortOrderByArticleOrderScannerToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem DeleteSelectedPositionsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem DeleteAllPositionsToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip CartPositionsContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem SelectedCartPositionShowUrlToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator ScannedPositionsListviewContextMenuSeparator2ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem InsertScanPositionsFromClipboardToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem FileNewShopAccessTokenToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator FileSeparator2ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem AddPositionToCartToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator ScannedPositionsListviewContextMenuSeparatortoolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator ToolStripSeparator1MenuItem;
        private System.Windows.Forms.ToolStripMenuItem DeleteSelectedCartPositionToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator ScannedPositionsListviewContextMenuSeparator3ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem SyncPositionsWithShopToolStripMenuItem;
        private System.Windows.Forms.Button CallShopButton;
        private System.Windows.Forms.LinkLabel RentaRioLinkLabel;
        private System.Windows.Forms.SplitContainer PositionsAndStatusSplitContainer;
        private System.Windows.Forms.TabControl PositionsTabControl;
        private System.Windows.Forms.TabPage ScannedPositionsTabPage;
        private System.Windows.Forms.ListView ScannedPositionsListView;
        private System.Windows.Forms.ColumnHeader ArticleNumberColumnHeader;
        private System.Windows.Forms.ColumnHeader ArticleDescriptionColumnHeader;
        private System.Windows.Forms.ColumnHeader ArticleQuantityColumnHeader;
        private System.Windows.Forms.TabPage CurrentCartPositionsTabPage;
        private System.Windows.Forms.ListView CurrentCartPositionsListView;
        private System.Windows.Forms.ColumnHeader CurrentCartPositionsPositionNumberColumnHeader;
        private System.Windows.Forms.ColumnHeader CurrentCartPositionsProductNumberColumnHeader;
        private System.Windows.Forms.ColumnHeader CurrentCartPositionsProductNameColumnHeader;
        private System.Windows.Forms.ColumnHeader CurrentCartPositionsQuantityColumnHeader;
        private System.Windows.Forms.ColumnHeader CurrentCartPositionsTotalPriceColumnHeader;
        private System.Windows.Forms.ListBox StatusListBox;
        private System.Windows.Forms.ToolStripMenuItem ChangeCostCenterToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem HelpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem HelpAboutToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem DebugToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem DebugGetCustomerCartsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem DebugSearchArticlesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem DebugGetCustomerCurrentCartToolStripMenuItem;
    }
}
