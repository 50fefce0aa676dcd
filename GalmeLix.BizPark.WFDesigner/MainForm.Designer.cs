using GalmeLix.BizPark.Basic;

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
        if(azDraw!=null) azDraw.Dispose();
        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
        this.toolStripPanelLeft = new System.Windows.Forms.ToolStripPanel();
        this.toolStripPanelRight = new System.Windows.Forms.ToolStripPanel();
        this.toolStripPanelTop = new System.Windows.Forms.ToolStripPanel();
        this.toolStripPanelBottom = new System.Windows.Forms.ToolStripPanel();
        this.toolStripContentPanel = new System.Windows.Forms.ToolStripContentPanel();
        this.topToolStrip = new System.Windows.Forms.ToolStrip();
        this.tsbNewDoc = new System.Windows.Forms.ToolStripButton();
        this.tsbOpen = new System.Windows.Forms.ToolStripButton();
        this.tsbSave = new System.Windows.Forms.ToolStripButton();
        this.cmbSep = new System.Windows.Forms.ToolStripSeparator();
        this.tsbnPublish = new System.Windows.Forms.ToolStripButton();
        this.tsbnExport = new System.Windows.Forms.ToolStripButton();
        this.tsbSeq2 = new System.Windows.Forms.ToolStripSeparator();
        this.tsbnPoint = new System.Windows.Forms.ToolStripButton();
        this.tsbnLink = new System.Windows.Forms.ToolStripButton();
        this.tsbSeq3 = new System.Windows.Forms.ToolStripSeparator();
        this.tsbnStaff = new System.Windows.Forms.ToolStripButton();
        this.tsbnGrid = new System.Windows.Forms.ToolStripButton();
        this.menuMain = new System.Windows.Forms.MenuStrip();
        this.fileStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.New = new System.Windows.Forms.ToolStripMenuItem();
        this.NewMenu = new System.Windows.Forms.ToolStripMenuItem();
        this.Open = new System.Windows.Forms.ToolStripMenuItem();
        this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
        this.mnuPublish = new System.Windows.Forms.ToolStripMenuItem();
        this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
        this.Save = new System.Windows.Forms.ToolStripMenuItem();
        this.SaveAs = new System.Windows.Forms.ToolStripMenuItem();
        this.mnuExportXPDL = new System.Windows.Forms.ToolStripMenuItem();
        this.MenuExport = new System.Windows.Forms.ToolStripMenuItem();
        this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
        this.Quit = new System.Windows.Forms.ToolStripMenuItem();
        this.lblStencilTitle = new System.Windows.Forms.ToolStripMenuItem();
        this.mnuStencilWindow = new System.Windows.Forms.ToolStripMenuItem();
        this.Properties = new System.Windows.Forms.ToolStripMenuItem();
        this.TSMI_PanZoom = new System.Windows.Forms.ToolStripMenuItem();
        this.TSMI_SizePos = new System.Windows.Forms.ToolStripMenuItem();
        this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator(); this.mnuStaff = new System.Windows.Forms.ToolStripMenuItem();
        this.mnuGrid = new System.Windows.Forms.ToolStripMenuItem();
        this.AssistStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.mnuPointer = new System.Windows.Forms.ToolStripMenuItem();
        this.mnuConnector = new System.Windows.Forms.ToolStripMenuItem();
        this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
        this.设置默认值ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
        this.mnuStencils = new System.Windows.Forms.ToolStripMenuItem();
        this.StencilsMenu = new System.Windows.Forms.ToolStripMenuItem();
        this.OpenStencilsMenu = new System.Windows.Forms.ToolStripMenuItem();
        this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
        this.读取文件ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
        this.设置服务器连接ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.HelpMenu = new System.Windows.Forms.ToolStripMenuItem();
        this.MHelpMenu = new System.Windows.Forms.ToolStripMenuItem();
        this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
        this.MenuAbout = new System.Windows.Forms.ToolStripMenuItem();
        this.panel1 = new System.Windows.Forms.Panel();
        this.azDraw = new AxMicrosoft.Office.Interop.VisOcx.AxDrawingControl();
        this.statusStrip = new System.Windows.Forms.StatusStrip();
        this.topToolStrip.SuspendLayout();
        this.menuMain.SuspendLayout();
        this.panel1.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.azDraw)).BeginInit();
        this.SuspendLayout();
        // 
        // toolStripPanelLeft
        // 
        this.toolStripPanelLeft.Location = new System.Drawing.Point(0, 0);
        this.toolStripPanelLeft.Name = "toolStripPanelLeft";
        this.toolStripPanelLeft.Orientation = System.Windows.Forms.Orientation.Horizontal;
        this.toolStripPanelLeft.RowMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
        this.toolStripPanelLeft.Size = new System.Drawing.Size(0, 0);
        // 
        // toolStripPanelRight
        // 
        this.toolStripPanelRight.Location = new System.Drawing.Point(0, 0);
        this.toolStripPanelRight.Name = "toolStripPanelRight";
        this.toolStripPanelRight.Orientation = System.Windows.Forms.Orientation.Horizontal;
        this.toolStripPanelRight.RowMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
        this.toolStripPanelRight.Size = new System.Drawing.Size(0, 0);
        // 
        // toolStripPanelTop
        // 
        this.toolStripPanelTop.Location = new System.Drawing.Point(0, 0);
        this.toolStripPanelTop.Name = "toolStripPanelTop";
        this.toolStripPanelTop.Orientation = System.Windows.Forms.Orientation.Horizontal;
        this.toolStripPanelTop.RowMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
        this.toolStripPanelTop.Size = new System.Drawing.Size(0, 0);
        // 
        // toolStripPanelBottom
        // 
        this.toolStripPanelBottom.Location = new System.Drawing.Point(0, 0);
        this.toolStripPanelBottom.Name = "toolStripPanelBottom";
        this.toolStripPanelBottom.Orientation = System.Windows.Forms.Orientation.Horizontal;
        this.toolStripPanelBottom.RowMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
        this.toolStripPanelBottom.Size = new System.Drawing.Size(0, 0);
        // 
        // toolStripContentPanel
        // 
        this.toolStripContentPanel.AutoScroll = true;
        this.toolStripContentPanel.Size = new System.Drawing.Size(607, 297);
        // 
        // topToolStrip
        // 
        this.topToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.tsbNewDoc,
        this.tsbOpen,
        this.tsbSave,
        this.cmbSep,
        this.tsbnPublish,
        this.tsbnExport,
        this.tsbSeq2,
        this.tsbnPoint,
        this.tsbnLink,
        this.tsbSeq3,
        this.tsbnStaff,
        this.tsbnGrid});
        this.topToolStrip.Location = new System.Drawing.Point(0, 24);
        this.topToolStrip.Name = "topToolStrip";
        this.topToolStrip.Size = new System.Drawing.Size(607, 25);
        this.topToolStrip.TabIndex = 0;
        this.topToolStrip.Text = StringResolver.ResolveString(-730944950);
        // 
        // tsbNewDoc
        // 
        this.tsbNewDoc.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.tsbNewDoc.Image = ((System.Drawing.Image)(resources.GetObject("tsbNewDoc.Image")));
        this.tsbNewDoc.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.tsbNewDoc.Name = "tsbNewDoc";
        this.tsbNewDoc.Size = new System.Drawing.Size(23, 22);
        this.tsbNewDoc.Text = StringResolver.ResolveString(-730944897);
        this.tsbNewDoc.Click += new System.EventHandler(this.tsbNewDoc_Click);
        // 
        // tsbOpen
        // 
        this.tsbOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.tsbOpen.Image = ((System.Drawing.Image)(resources.GetObject("tsbOpen.Image")));
        this.tsbOpen.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.tsbOpen.Name = "tsbOpen";
        this.tsbOpen.Size = new System.Drawing.Size(23, 22);
        this.tsbOpen.Text = StringResolver.ResolveString(-730944852);
        this.tsbOpen.Click += new System.EventHandler(this.tsbOpen_Click);
        // 
        // tsbSave
        // 
        this.tsbSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.tsbSave.Image = ((System.Drawing.Image)(resources.GetObject(StringResolver.ResolveString(-730944839))));
        this.tsbSave.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.tsbSave.Name = StringResolver.ResolveString(-730944820);
        this.tsbSave.Size = new System.Drawing.Size(23, 22);
        this.tsbSave.Text = StringResolver.ResolveString(-730944803);
        this.tsbSave.Click += new System.EventHandler(this.tsbSave_Click);
        // 
        // cmbSep
        // 
        this.cmbSep.Name = "cmbSep";
        this.cmbSep.Size = new System.Drawing.Size(6, 25);
        // 
        // tsbnPublish
        // 
        this.tsbnPublish.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.tsbnPublish.Image = ((System.Drawing.Image)(resources.GetObject("tsbnPublish.Image")));
        this.tsbnPublish.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.tsbnPublish.Name = "tsbnPublish";
        this.tsbnPublish.Size = new System.Drawing.Size(23, 22);
        this.tsbnPublish.Text = StringResolver.ResolveString(-730945237);
        this.tsbnPublish.Click += new System.EventHandler(this.tsbnPublish_Click);
        // 
        // tsbnExport
        // 
        this.tsbnExport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.tsbnExport.Image = ((System.Drawing.Image)(resources.GetObject("tsbnExport.Image")));
        this.tsbnExport.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.tsbnExport.Name = "tsbnExport";
        this.tsbnExport.Size = new System.Drawing.Size(23, 22);
        this.tsbnExport.Text = StringResolver.ResolveString(-730945188);
        this.tsbnExport.Click += new System.EventHandler(this.tsbnExport_Click);
        // 
        // tsbSeq2
        // 
        this.tsbSeq2.Name = "tsbSeq2";
        this.tsbSeq2.Size = new System.Drawing.Size(6, 25);
        // 
        // tsbnPoint
        // 
        this.tsbnPoint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.tsbnPoint.Image = ((System.Drawing.Image)(resources.GetObject("tsbnPoint.Image")));
        this.tsbnPoint.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.tsbnPoint.Name = "tsbnPoint";
        this.tsbnPoint.Size = new System.Drawing.Size(23, 22);
        this.tsbnPoint.Text = StringResolver.ResolveString(-730945103);
        this.tsbnPoint.Click += new System.EventHandler(this.tsbnPoint_Click);
        // 
        // tsbnLink
        // 
        this.tsbnLink.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.tsbnLink.Image = ((System.Drawing.Image)(resources.GetObject("tsbnLink.Image")));
        this.tsbnLink.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.tsbnLink.Name = "tsbnLink";
        this.tsbnLink.Size = new System.Drawing.Size(23, 22);
        this.tsbnLink.Text = StringResolver.ResolveString(-730945058);
        this.tsbnLink.Click += new System.EventHandler(this.tsbnLink_Click);
        // 
        // tsbSeq3
        // 
        this.tsbSeq3.Name = "tsbSeq3";
        this.tsbSeq3.Size = new System.Drawing.Size(6, 25);
        // 
        // tsbnStaff
        // 
        this.tsbnStaff.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.tsbnStaff.Image = ((System.Drawing.Image)(resources.GetObject("tsbnStaff.Image")));
        this.tsbnStaff.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.tsbnStaff.Name = "tsbnStaff";
        this.tsbnStaff.Size = new System.Drawing.Size(23, 22);
        this.tsbnStaff.Text = StringResolver.ResolveString(-730945493);
        this.tsbnStaff.Click += new System.EventHandler(this.tsbnStaff_Click);
        // 
        // tsbnGrid
        // 
        this.tsbnGrid.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.tsbnGrid.Image = ((System.Drawing.Image)(resources.GetObject("tsbnGrid.Image")));
        this.tsbnGrid.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.tsbnGrid.Name = "tsbnGrid";
        this.tsbnGrid.Size = new System.Drawing.Size(23, 22);
        this.tsbnGrid.Text = StringResolver.ResolveString(-730945446);
        this.tsbnGrid.Click += new System.EventHandler(this.tsbnGrid_Click);
        // 
        // menuMain
        // 
        this.menuMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.fileStripMenuItem,
        this.lblStencilTitle,
        this.AssistStripMenuItem,
        this.HelpMenu});
        this.menuMain.Location = new System.Drawing.Point(0, 0);
        this.menuMain.Name = "menuMain";
        this.menuMain.Size = new System.Drawing.Size(607, 24);
        this.menuMain.TabIndex = 1;
        // 
        // fileStripMenuItem
        // 
        this.fileStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.New,
        this.Open,
        this.toolStripSeparator3,
        this.mnuPublish,
        this.toolStripSeparator4,
        this.Save,
        this.SaveAs,
        this.mnuExportXPDL,
        this.toolStripSeparator7,
        this.Quit });
        this.fileStripMenuItem.Name = "fileStripMenuItem";
        this.fileStripMenuItem.Size = new System.Drawing.Size(41, 20);
        this.fileStripMenuItem.Text = StringResolver.ResolveString(-730945403);
        // 
        // New
        // 
        this.New.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.NewMenu});
        this.New.Name = "New";
        this.New.Size = new System.Drawing.Size(112, 22);
        this.New.Text = StringResolver.ResolveString(-730944897);
        // 
        // NewMenu
        // 
        this.NewMenu.Name = "NewMenu";
        this.NewMenu.Size = new System.Drawing.Size(130, 22);
        this.NewMenu.Text = StringResolver.ResolveString(-730945362);
        this.NewMenu.Click += new System.EventHandler(this.tsbNewDoc_Click);
        // 
        // Open
        // 
        this.Open.Name = "Open";
        this.Open.Size = new System.Drawing.Size(112, 22);
        this.Open.Text = StringResolver.ResolveString(-730944852);
        this.Open.Click += new System.EventHandler(this.tsbOpen_Click);
        // 
        // toolStripSeparator3
        // 
        this.toolStripSeparator3.Name = "toolStripSeparator3";
        this.toolStripSeparator3.Size = new System.Drawing.Size(109, 6);
        // 
        // mnuPublish
        //
        this.mnuPublish.Name = "mnuPublish";
        this.mnuPublish.Size = new System.Drawing.Size(112, 22);
        this.mnuPublish.Text = StringResolver.ResolveString(-730945285);
        this.mnuPublish.Click += new System.EventHandler(this.tsbnPublish_Click);
        // 
        // toolStripSeparator4
        // 
        this.toolStripSeparator4.Name = "toolStripSeparator4";
        this.toolStripSeparator4.Size = new System.Drawing.Size(109, 6);
        // 
        // Save
        // 
        this.Save.Name = "Save";
        this.Save.Size = new System.Drawing.Size(112, 22);
        this.Save.Text = StringResolver.ResolveString(-730944803);
        this.Save.Click += new System.EventHandler(this.tsbSave_Click);
        // 
        // SaveAs
        // 
        this.SaveAs.Name = "SaveAs";
        this.SaveAs.Size = new System.Drawing.Size(112, 22);
        this.SaveAs.Text = StringResolver.ResolveString(-730943676);
        this.SaveAs.Click += new System.EventHandler(this.tsbSaveAs_Click);
        // 
        // mnuExportXPDL
        // 
        this.mnuExportXPDL.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.MenuExport});
        this.mnuExportXPDL.Name = "mnuExportXPDL";
        this.mnuExportXPDL.Size = new System.Drawing.Size(112, 22);
        this.mnuExportXPDL.Text = StringResolver.ResolveString(-730943646);
        // 
        // MenuExport
        // 
        this.MenuExport.Name = "MenuExport";
        this.MenuExport.Size = new System.Drawing.Size(112, 22);
        this.MenuExport.Text = StringResolver.ResolveString(-730943613);
        this.MenuExport.Click += new System.EventHandler(this.tsbnExport_Click);
        // 
        // toolStripSeparator7
        // 
        this.toolStripSeparator7.Name = "toolStripSeparator7";
        this.toolStripSeparator7.Size = new System.Drawing.Size(109, 6);
        // 
        // Quit
        // 
        this.Quit.Name = "Quit";
        this.Quit.Size = new System.Drawing.Size(112, 22);
        this.Quit.Text = StringResolver.ResolveString(-730943558);
        this.Quit.Click += new System.EventHandler(this.Quit_Click);
        // 
        // lblStencilTitle
        // 
        this.lblStencilTitle.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.mnuStencilWindow,
        this.Properties,
        this.TSMI_PanZoom,
        this.TSMI_SizePos,
        this.toolStripSeparator6,
        this.mnuStaff,
        this.mnuGrid});
        this.lblStencilTitle.Name = "lblStencilTitle";
        this.lblStencilTitle.Size = new System.Drawing.Size(41, 20);
        this.lblStencilTitle.Text = StringResolver.ResolveString(-730943502);
        // 
        // mnuStencilWindow
        // 
        this.mnuStencilWindow.Name = StringResolver.ResolveString(-730943489);
        this.mnuStencilWindow.Size = new System.Drawing.Size(130, 22);
        this.mnuStencilWindow.Text = StringResolver.ResolveString(-730943983);
        this.mnuStencilWindow.Click += new System.EventHandler(this.mnuStencilWindow_Click);
        // 
        // Properties
        // 
        this.Properties.Name = "Properties";
        this.Properties.Size = new System.Drawing.Size(130, 22);
        this.Properties.Text = StringResolver.ResolveString(-730943947);
        this.Properties.Click += new System.EventHandler(this.Properties_Click);
        // 
        // TSMI_PanZoom
        // 
        this.TSMI_PanZoom.Name = "TSMI_PanZoom";
        this.TSMI_PanZoom.Size = new System.Drawing.Size(130, 22);
        this.TSMI_PanZoom.Text = StringResolver.ResolveString(-730943912);
        this.TSMI_PanZoom.Click += new System.EventHandler(this.panZommToolStripMenuItem_Click);
        // 
        // TSMI_SizePos
        // 
        this.TSMI_SizePos.Name = "TSMI_SizePos";
        this.TSMI_SizePos.Size = new System.Drawing.Size(130, 22);
        this.TSMI_SizePos.Text = StringResolver.ResolveString(-730943871);
        this.TSMI_SizePos.Click += new System.EventHandler(this.sizeAndPositionToolStripMenuItem_Click);
        // 
        // toolStripSeparator6
        // 
        this.toolStripSeparator6.Name = "toolStripSeparator6";
        this.toolStripSeparator6.Size = new System.Drawing.Size(127, 6);
        // 
        // mnuStaff
        // 
        this.mnuStaff.Checked = true;
        this.mnuStaff.CheckState = System.Windows.Forms.CheckState.Checked;
        this.mnuStaff.Name = "mnuStaff";
        this.mnuStaff.Size = new System.Drawing.Size(130, 22);
        this.mnuStaff.Text = StringResolver.ResolveString(-730945493);
        this.mnuStaff.Click += new System.EventHandler(this.tsbnStaff_Click);
        // 
        // mnuGrid
        // 
        this.mnuGrid.Checked = true;
        this.mnuGrid.CheckState = System.Windows.Forms.CheckState.Checked;
        this.mnuGrid.Name = "mnuGrid";
        this.mnuGrid.Size = new System.Drawing.Size(130, 22);
        this.mnuGrid.Text = StringResolver.ResolveString(-730943800);
        this.mnuGrid.Click += new System.EventHandler(this.tsbnGrid_Click);
        // 
        // AssistStripMenuItem
        // 
        this.AssistStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.mnuPointer,
        this.mnuConnector,
        this.toolStripSeparator1,
        this.设置默认值ToolStripMenuItem,
        this.toolStripSeparator8,
        this.mnuStencils,
        this.toolStripSeparator2,
        this.读取文件ToolStripMenuItem,
        this.toolStripSeparator5,
        this.设置服务器连接ToolStripMenuItem
        });
        this.AssistStripMenuItem.Name = "AssistStripMenuItem";
        this.AssistStripMenuItem.Size = new System.Drawing.Size(41, 20);
        this.AssistStripMenuItem.Text = StringResolver.ResolveString(-730944254);
        // 
        // mnuPointer
        // 
        this.mnuPointer.Name = "mnuPointer";
        this.mnuPointer.Size = new System.Drawing.Size(142, 22);
        this.mnuPointer.Text = StringResolver.ResolveString(-730944225);
        this.mnuPointer.Click += new System.EventHandler(this.tsbnPoint_Click);
        // 
        // mnuConnector
        // 
        this.mnuConnector.Name = "mnuConnector";
        this.mnuConnector.Size = new System.Drawing.Size(142, 22);
        this.mnuConnector.Text = StringResolver.ResolveString(-730945058);
        this.mnuConnector.Click += new System.EventHandler(this.tsbnLink_Click);
        // 
        // toolStripSeparator1
        // 
        this.toolStripSeparator1.Name = "toolStripSeparator1";
        this.toolStripSeparator1.Size = new System.Drawing.Size(139, 6);
        // 
        // 设置默认值ToolStripMenuItem
        // 
        this.设置默认值ToolStripMenuItem.Name = "设置默认值ToolStripMenuItem";
        this.设置默认值ToolStripMenuItem.Size = new System.Drawing.Size(142, 22);
        this.设置默认值ToolStripMenuItem.Text = StringResolver.ResolveString(-730944153);
        this.设置默认值ToolStripMenuItem.Click += new System.EventHandler(this.设置默认值ToolStripMenuItem_Click);
        // 
        // toolStripSeparator8
        // 
        this.toolStripSeparator8.Name = StringResolver.ResolveString(-730944140);
        this.toolStripSeparator8.Size = new System.Drawing.Size(139, 6);
        // 
        // mnuStencils
        // 
        this.mnuStencils.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.StencilsMenu,
        this.OpenStencilsMenu});
        this.mnuStencils.Name = "mnuStencils";
        this.mnuStencils.Size = new System.Drawing.Size(142, 22);
        this.mnuStencils.Text = StringResolver.ResolveString(-730944087);
        // 
        // StencilsMenu
        // 
        this.StencilsMenu.Name = "StencilsMenu";
        this.StencilsMenu.Size = new System.Drawing.Size(106, 22);
        this.StencilsMenu.Text = StringResolver.ResolveString(-730944052);
        this.StencilsMenu.Click += new System.EventHandler(this.mnuStencils_Click);
        // 
        // OpenStencilsMenu
        // 
        this.OpenStencilsMenu.Name = "OpenStencilsMenu";
        this.OpenStencilsMenu.Size = new System.Drawing.Size(106, 22);
        this.OpenStencilsMenu.Text = StringResolver.ResolveString(-730944020);
        this.OpenStencilsMenu.Click += new System.EventHandler(this.openCustomStencilToolStripMenuItem_Click);
        // 
        // toolStripSeparator2
        // 
        this.toolStripSeparator2.Name = "toolStripSeparator2";
        this.toolStripSeparator2.Size = new System.Drawing.Size(139, 6);
        // 
        // 读取文件ToolStripMenuItem
        // 
        this.读取文件ToolStripMenuItem.Name = "读取文件ToolStripMenuItem";
        this.读取文件ToolStripMenuItem.Size = new System.Drawing.Size(142, 22);
        this.读取文件ToolStripMenuItem.Text = StringResolver.ResolveString(-730944470);
        this.读取文件ToolStripMenuItem.Click += new System.EventHandler(this.读取文件ToolStripMenuItem_Click);
        // 
        // toolStripSeparator5
        // 
        this.toolStripSeparator5.Name = "toolStripSeparator5";
        this.toolStripSeparator5.Size = new System.Drawing.Size(139, 6);
        // 
        // 设置服务器连接ToolStripMenuItem
        // 
        this.设置服务器连接ToolStripMenuItem.Name = "设置服务器连接ToolStripMenuItem";
        this.设置服务器连接ToolStripMenuItem.Size = new System.Drawing.Size(142, 22);
        this.设置服务器连接ToolStripMenuItem.Text = StringResolver.ResolveString(-730944406);
        this.设置服务器连接ToolStripMenuItem.Click += new System.EventHandler(this.设置服务器连接ToolStripMenuItem_Click);
        // 
        // HelpMenu
        // 
        this.HelpMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.MHelpMenu,
        this.toolStripSeparator9,
        this.MenuAbout});
        this.HelpMenu.Name = "HelpMenu";
        this.HelpMenu.Size = new System.Drawing.Size(41, 20);
        this.HelpMenu.Text = StringResolver.ResolveString(-730944342);
        // 
        // MHelpMenu
        // 
        this.MHelpMenu.Name = "MHelpMenu";
        this.MHelpMenu.Size = new System.Drawing.Size(118, 22);
        this.MHelpMenu.Text = StringResolver.ResolveString(-730944316);
        this.MHelpMenu.Click += new System.EventHandler(this.tsbHelp_Click);
        // 
        // toolStripSeparator9
        // 
        this.toolStripSeparator9.Name = StringResolver.ResolveString(-730944299);
        this.toolStripSeparator9.Size = new System.Drawing.Size(115, 6);
        // 
        // MenuAbout
        // 
        this.MenuAbout.Name = "MenuAbout";
        this.MenuAbout.Size = new System.Drawing.Size(118, 22);
        this.MenuAbout.Text = StringResolver.ResolveString(-730944259);
        this.MenuAbout.Click += new System.EventHandler(this.MenuAbout_Click);
        // 
        // panel1
        // 
        this.panel1.Controls.Add(this.azDraw);
        this.panel1.Controls.Add(this.statusStrip);
        this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
        this.panel1.Location = new System.Drawing.Point(0, 49);
        this.panel1.Name = "panel1";
        this.panel1.Size = new System.Drawing.Size(607, 322);
        this.panel1.TabIndex = 2;
        // 
        // azDraw
        // 
        this.azDraw.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
        | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
        this.azDraw.Enabled = true;
        this.azDraw.Location = new System.Drawing.Point(0, 0);
        this.azDraw.Name = "azDraw";
        this.azDraw.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("azDraw.OcxState")));
        this.azDraw.Size = new System.Drawing.Size(607, 300);
        this.azDraw.TabIndex = 1;
        // 
        // statusStrip
        // 
        this.statusStrip.Location = new System.Drawing.Point(0, 300);
        this.statusStrip.Name = "statusStrip";
        this.statusStrip.Size = new System.Drawing.Size(607, 22);
        this.statusStrip.TabIndex = 0;
        // 
        // MainForm
        // 
        this.AllowDrop = true;
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(607, 371);
        this.Controls.Add(this.panel1);
        this.Controls.Add(this.topToolStrip);
        this.Controls.Add(this.menuMain);
        this.Icon = ((System.Drawing.Icon)(resources.GetObject(StringResolver.ResolveString(-730946718))));
        this.MainMenuStrip = this.menuMain;
        this.Name = "WFDesigner";
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = StringResolver.ResolveString(-730946684);
        this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
        this.Load += new System.EventHandler(this.Forms_Load);
        this.DragDrop += new System.Windows.Forms.DragEventHandler(this.WFDesigner_DragDrop);
        this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Forms_FormClosed);
        this.DragEnter += new System.Windows.Forms.DragEventHandler(this.WFDesigner_DragEnter);
        this.topToolStrip.ResumeLayout(false);
        this.topToolStrip.PerformLayout();
        this.menuMain.ResumeLayout(false);
        this.menuMain.PerformLayout();
        this.panel1.ResumeLayout(false);
        this.panel1.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.azDraw)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();

    }

    #endregion

    private System.Windows.Forms.ToolStripPanel toolStripPanelLeft;
    private System.Windows.Forms.ToolStripPanel toolStripPanelRight;
    private System.Windows.Forms.ToolStripPanel toolStripPanelTop;
    private System.Windows.Forms.ToolStripPanel toolStripPanelBottom;
    private System.Windows.Forms.ToolStripContentPanel toolStripContentPanel;
    private System.Windows.Forms.ToolStrip topToolStrip;
    private System.Windows.Forms.MenuStrip menuMain;
    private System.Windows.Forms.ToolStripMenuItem fileStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem New;
    private System.Windows.Forms.ToolStripMenuItem Save;
    private System.Windows.Forms.ToolStripMenuItem Quit;
    private System.Windows.Forms.ToolStripMenuItem AssistStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem lblStencilTitle;
    private System.Windows.Forms.ToolStripMenuItem HelpMenu;
    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.StatusStrip statusStrip;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    private System.Windows.Forms.ToolStripMenuItem Open;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
    private System.Windows.Forms.ToolStripMenuItem mnuPublish;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
    private System.Windows.Forms.ToolStripMenuItem SaveAs;
    private System.Windows.Forms.ToolStripMenuItem mnuExportXPDL;
    private System.Windows.Forms.ToolStripMenuItem MenuExport;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
    private System.Windows.Forms.ToolStripButton tsbnGrid;
    private System.Windows.Forms.ToolStripButton tsbnStaff;
    private AxMicrosoft.Office.Interop.VisOcx.AxDrawingControl azDraw;
    private System.Windows.Forms.ToolStripSeparator cmbSep;
    private System.Windows.Forms.ToolStripMenuItem mnuPointer;
    private System.Windows.Forms.ToolStripMenuItem mnuConnector;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
    private System.Windows.Forms.ToolStripMenuItem mnuStaff;
    private System.Windows.Forms.ToolStripMenuItem mnuGrid;
    private System.Windows.Forms.ToolStripSeparator tsbSeq3;
    private System.Windows.Forms.ToolStripMenuItem Properties;
    private System.Windows.Forms.ToolStripButton tsbOpen;
    private System.Windows.Forms.ToolStripButton tsbNewDoc;
    private System.Windows.Forms.ToolStripMenuItem NewMenu;
    private System.Windows.Forms.ToolStripButton tsbSave;
    private System.Windows.Forms.ToolStripMenuItem MHelpMenu;
    private System.Windows.Forms.ToolStripMenuItem MenuAbout;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
    private System.Windows.Forms.ToolStripMenuItem mnuStencils;
    private System.Windows.Forms.ToolStripMenuItem StencilsMenu;
    private System.Windows.Forms.ToolStripButton tsbnLink;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
    private System.Windows.Forms.ToolStripMenuItem mnuStencilWindow;
    private System.Windows.Forms.ToolStripMenuItem 读取文件ToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem OpenStencilsMenu;
    private System.Windows.Forms.ToolStripMenuItem 设置默认值ToolStripMenuItem;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
    private System.Windows.Forms.ToolStripMenuItem 设置服务器连接ToolStripMenuItem;
    private System.Windows.Forms.ToolStripSeparator tsbSeq2;
    private System.Windows.Forms.ToolStripButton tsbnPoint;
    private System.Windows.Forms.ToolStripButton tsbnPublish;
    private System.Windows.Forms.ToolStripButton tsbnExport;
    private System.Windows.Forms.ToolStripMenuItem TSMI_PanZoom;
    private System.Windows.Forms.ToolStripMenuItem TSMI_SizePos;
}
