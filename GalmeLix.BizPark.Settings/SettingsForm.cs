/*
 * Edits the platform service's configuration and controls the service from one dialog. Load fills
 * the controls from the platform's config file and from the service's status. Saving writes the
 * config values and sets _isSettingsChanged; closing the form then stops the service, writes the
 * registry timestamp and starts it again. Selecting the task plan, variable or trusted-address tab
 * reloads that grid through GetSession, whose cached factory every database handler shares. The
 * plugin tab copies and deletes DLLs in the plugin folder. Both file paths are fixed when the form
 * is constructed.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.ServiceProcess;
using System.Windows.Forms;
using GalmeLix.BizPark.Basic;

/// <summary>
/// Settings form for the workflow service. Config-file values are written straight to the
/// platform's config file, while task plans, variables and trusted addresses go through a database
/// session built from the values currently on screen.
/// </summary>
public sealed class SettingsForm : Form
{
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.TabControl tabControl;
    private System.Windows.Forms.TabPage tabPageServiceConfig;
    private System.Windows.Forms.TabPage tabPageParkConfig;
    private System.Windows.Forms.Button btnStartService;
    private System.Windows.Forms.Button btnStopService;
    private System.Windows.Forms.GroupBox groupBoxDataProvider;
    private System.Windows.Forms.GroupBox groupBoxService;
    private System.Windows.Forms.Label labelServiceName;
    private System.Windows.Forms.TextBox tbServiceName;
    private System.Windows.Forms.Button buttonSave;
    private System.Windows.Forms.TextBox tbConnectionString;
    private System.Windows.Forms.Label labelConnectionString;
    private System.Windows.Forms.ComboBox comboBoxProvider;
    private System.Windows.Forms.Label labelDatabaseClass;
    private System.Windows.Forms.Button buttonClose;
    private System.Windows.Forms.Button buttonPluginDelete;
    private System.Windows.Forms.Button buttonPluginNew;
    private System.Windows.Forms.ListBox listBoxPlugins;
    private System.Windows.Forms.Button buttonPluginTabClose;
    private System.Windows.Forms.OpenFileDialog openFileDialog;
    private System.Windows.Forms.Button btnCreateSchema;
    private System.Windows.Forms.GroupBox groupBoxAdvanceSetting;
    private System.Windows.Forms.TextBox textBoxLogPath;
    private System.Windows.Forms.Label labelLogPath;
    private System.Windows.Forms.Button buttonLogPath;
    private System.Windows.Forms.FolderBrowserDialog fbdLogPath;
    private System.Windows.Forms.TabPage tabPageTaskPlanItems;
    private System.Windows.Forms.DataGridView dgvTaskPlanItems;
    private System.Windows.Forms.Button btnDeletePlan;
    private System.Windows.Forms.Button btnCreateTaskPlanItem;
    private System.Windows.Forms.PropertyGrid propertyGridTaskPlanItem;
    private System.Windows.Forms.TabPage tabPagePluginVariable;
    private System.Windows.Forms.Button btnSavePlanItems;
    private System.Windows.Forms.DataGridView dgvVariables;
    private System.Windows.Forms.Button btnRemoveVariable;
    private System.Windows.Forms.Button btnAddVariable;
    private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
    private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
    private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
    private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn6;
    private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn7;
    private System.Windows.Forms.TabPage tabPageTrustClient;
    private System.Windows.Forms.Button btnRemoveClient;
    private System.Windows.Forms.Button btnAddClient;
    private System.Windows.Forms.DataGridView dgvTrustClient;
    private System.Windows.Forms.CheckBox checkBoxTrustClient;
    private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
    private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
    private System.Windows.Forms.Button btnImport;
    private System.Windows.Forms.Button buttonConnTest;

    /// <summary>
    /// Set by the first successful save. Closing the form restarts the service only when this is
    /// true, and the "done" message box appears only on that first save.
    /// </summary>
    private bool _isSettingsChanged;
    /// <summary>
    /// Set only by GetSession. Null means the next GetSession call rebuilds the global factory from
    /// the provider and connection string currently on screen.
    /// </summary>
    private DBSessionFactory sessionFactory;
    /// <summary>
    /// Field initializers run when the form is constructed, so both paths use whatever
    /// ApplicationPath holds at that moment. pluginFolder ends with a separator, so a file name can
    /// be appended directly.
    /// </summary>
    private string pluginFolder = WFConfiguration.Instance.ApplicationPath + "Plugin/";
    /// <summary>
    /// This is the platform executable's config file, named by the .NET convention of the exe name
    /// plus .config. It is edited in place, and the service reads it when it starts.
    /// </summary>
    private string configFile = WFConfiguration.Instance.ApplicationPath + @"GalmeLix.BizPark.Platform.exe.config";

    /// <summary>
    /// The service is always controlled by this resolved name, not by the text typed into
    /// tbServiceName.
    /// </summary>
    private string ServiceName
    {
        get { return StringResolver.ResolveString(-920226513); }
    }

    public SettingsForm()
    {
        InitializeComponent();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
            components.Dispose();
        base.Dispose(disposing);
    }
    /// <summary>
    /// Adds the five tabs in the order that tabControl_SelectedIndexChanged relies on, and wires
    /// each control's event. Both close buttons share buttonClose_Click. checkBoxTrustClient starts
    /// checked here, but Load replaces that with the stored setting.
    /// </summary>
    private void InitializeComponent()
    {
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
        this.tabControl = new System.Windows.Forms.TabControl();
        this.tabPageServiceConfig = new System.Windows.Forms.TabPage();
        this.groupBoxAdvanceSetting = new System.Windows.Forms.GroupBox();
        this.buttonLogPath = new System.Windows.Forms.Button();
        this.textBoxLogPath = new System.Windows.Forms.TextBox();
        this.labelLogPath = new System.Windows.Forms.Label();
        this.btnCreateSchema = new System.Windows.Forms.Button();
        this.buttonClose = new System.Windows.Forms.Button();
        this.buttonSave = new System.Windows.Forms.Button();
        this.groupBoxDataProvider = new System.Windows.Forms.GroupBox();
        this.tbConnectionString = new System.Windows.Forms.TextBox();
        this.labelConnectionString = new System.Windows.Forms.Label();
        this.comboBoxProvider = new System.Windows.Forms.ComboBox();
        this.labelDatabaseClass = new System.Windows.Forms.Label();
        this.groupBoxService = new System.Windows.Forms.GroupBox();
        this.tbServiceName = new System.Windows.Forms.TextBox();
        this.labelServiceName = new System.Windows.Forms.Label();
        this.tabPageParkConfig = new System.Windows.Forms.TabPage();
        this.buttonConnTest = new System.Windows.Forms.Button();
        this.buttonPluginDelete = new System.Windows.Forms.Button();
        this.listBoxPlugins = new System.Windows.Forms.ListBox();
        this.buttonPluginNew = new System.Windows.Forms.Button();
        this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
        this.buttonPluginTabClose = new System.Windows.Forms.Button();
        this.btnImport = new System.Windows.Forms.Button();
        this.fbdLogPath = new System.Windows.Forms.FolderBrowserDialog();
        this.tabPageTaskPlanItems = new System.Windows.Forms.TabPage();
        this.btnSavePlanItems = new System.Windows.Forms.Button();
        this.propertyGridTaskPlanItem = new System.Windows.Forms.PropertyGrid();
        this.btnDeletePlan = new System.Windows.Forms.Button();
        this.btnCreateTaskPlanItem = new System.Windows.Forms.Button();
        this.dgvTaskPlanItems = new System.Windows.Forms.DataGridView();
        this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.tabPagePluginVariable = new System.Windows.Forms.TabPage();
        this.checkBoxTrustClient = new System.Windows.Forms.CheckBox();
        this.btnRemoveVariable = new System.Windows.Forms.Button();
        this.btnAddVariable = new System.Windows.Forms.Button();
        this.dgvVariables = new System.Windows.Forms.DataGridView();
        this.dataGridViewTextBoxColumn6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.dataGridViewTextBoxColumn7 = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.tabPageTrustClient = new System.Windows.Forms.TabPage();
        this.btnRemoveClient = new System.Windows.Forms.Button();
        this.btnAddClient = new System.Windows.Forms.Button();
        this.dgvTrustClient = new System.Windows.Forms.DataGridView();
        this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.dataGridViewTextBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.btnStartService = new System.Windows.Forms.Button();
        this.btnStopService = new System.Windows.Forms.Button();
        this.tabControl.SuspendLayout();
        this.tabPageServiceConfig.SuspendLayout();
        this.groupBoxAdvanceSetting.SuspendLayout();
        this.groupBoxDataProvider.SuspendLayout();
        this.groupBoxService.SuspendLayout();
        this.tabPageParkConfig.SuspendLayout();
        this.tabPageTaskPlanItems.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.dgvTaskPlanItems)).BeginInit();
        this.tabPagePluginVariable.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.dgvVariables)).BeginInit();
        this.tabPageTrustClient.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.dgvTrustClient)).BeginInit();
        this.SuspendLayout();
        // 
        // tabControl
        // 
        this.tabControl.Controls.Add(this.tabPageServiceConfig);
        this.tabControl.Controls.Add(this.tabPageParkConfig);
        this.tabControl.Controls.Add(this.tabPageTaskPlanItems);
        this.tabControl.Controls.Add(this.tabPagePluginVariable);
        this.tabControl.Controls.Add(this.tabPageTrustClient);
        this.tabControl.Dock = System.Windows.Forms.DockStyle.Right;
        this.tabControl.Location = new System.Drawing.Point(114, 0);
        this.tabControl.Name = "tabControl";
        this.tabControl.SelectedIndex = 0;
        this.tabControl.Size = new System.Drawing.Size(420, 317);
        this.tabControl.TabIndex = 0;
        this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
        // 
        // tabPageServiceConfig
        // 
        this.tabPageServiceConfig.Controls.Add(this.groupBoxAdvanceSetting);
        this.tabPageServiceConfig.Controls.Add(this.btnCreateSchema);
        this.tabPageServiceConfig.Controls.Add(this.buttonClose);
        this.tabPageServiceConfig.Controls.Add(this.buttonSave);
        this.tabPageServiceConfig.Controls.Add(this.groupBoxDataProvider);
        this.tabPageServiceConfig.Controls.Add(this.groupBoxService);
        this.tabPageServiceConfig.Location = new System.Drawing.Point(4, 21);
        this.tabPageServiceConfig.Name = "tabPageServiceConfig";
        this.tabPageServiceConfig.Padding = new System.Windows.Forms.Padding(3);
        this.tabPageServiceConfig.Size = new System.Drawing.Size(412, 292);
        this.tabPageServiceConfig.TabIndex = 0;
        this.tabPageServiceConfig.Text = "服务配置";
        this.tabPageServiceConfig.UseVisualStyleBackColor = true;
        // 
        // groupBoxAdvanceSetting
        // 
        this.groupBoxAdvanceSetting.Controls.Add(this.buttonLogPath);
        this.groupBoxAdvanceSetting.Controls.Add(this.textBoxLogPath);
        this.groupBoxAdvanceSetting.Controls.Add(this.labelLogPath);
        this.groupBoxAdvanceSetting.Dock = System.Windows.Forms.DockStyle.Top;
        this.groupBoxAdvanceSetting.Location = new System.Drawing.Point(3, 52);
        this.groupBoxAdvanceSetting.Name = "groupBoxAdvanceSetting";
        this.groupBoxAdvanceSetting.Size = new System.Drawing.Size(406, 58);
        this.groupBoxAdvanceSetting.TabIndex = 5;
        this.groupBoxAdvanceSetting.TabStop = false;
        // 
        // buttonLogPath
        // 
        this.buttonLogPath.Location = new System.Drawing.Point(346, 23);
        this.buttonLogPath.Name = "buttonLogPath";
        this.buttonLogPath.Size = new System.Drawing.Size(41, 23);
        this.buttonLogPath.TabIndex = 1;
        this.buttonLogPath.Text = "浏览";
        this.buttonLogPath.UseVisualStyleBackColor = true;
        this.buttonLogPath.Click += new System.EventHandler(this.buttonLogPath_Click);
        // 
        // textBoxLogPath
        // 
        this.textBoxLogPath.Location = new System.Drawing.Point(74, 24);
        this.textBoxLogPath.Name = "textBoxLogPath";
        this.textBoxLogPath.Size = new System.Drawing.Size(272, 21);
        this.textBoxLogPath.TabIndex = 0;
        // 
        // labelLogPath
        // 
        this.labelLogPath.AutoSize = true;
        this.labelLogPath.Location = new System.Drawing.Point(33, 28);
        this.labelLogPath.Name = "labelLogPath";
        this.labelLogPath.Size = new System.Drawing.Size(41, 12);
        this.labelLogPath.TabIndex = 0;
        this.labelLogPath.Text = "日志：";
        // 
        // btnCreateSchema
        // 
        this.btnCreateSchema.Location = new System.Drawing.Point(159, 251);
        this.btnCreateSchema.Name = "btnExport";
        this.btnCreateSchema.Size = new System.Drawing.Size(90, 23);
        this.btnCreateSchema.TabIndex = 4;
        this.btnCreateSchema.Text = "导出所有配置";
        this.btnCreateSchema.UseVisualStyleBackColor = true;
        this.btnCreateSchema.Click += new System.EventHandler(this.btnCreateSchema_Click);
        // 
        // buttonClose
        // 
        this.buttonClose.Location = new System.Drawing.Point(255, 251);
        this.buttonClose.Name = "buttonStartService";
        this.buttonClose.Size = new System.Drawing.Size(75, 23);
        this.buttonClose.TabIndex = 3;
        this.buttonClose.Text = "关闭";
        this.buttonClose.UseVisualStyleBackColor = true;
        this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
        // 
        // buttonSave
        // 
        this.buttonSave.Location = new System.Drawing.Point(78, 251);
        this.buttonSave.Name = "buttonClose";
        this.buttonSave.Size = new System.Drawing.Size(75, 23);
        this.buttonSave.TabIndex = 2;
        this.buttonSave.Text = "保存";
        this.buttonSave.UseVisualStyleBackColor = true;
        this.buttonSave.Click += new System.EventHandler(this.btnSetting_Click);
        // 
        // groupBoxDataProvider
        // 
        this.groupBoxDataProvider.Controls.Add(this.tbConnectionString);
        this.groupBoxDataProvider.Controls.Add(this.labelConnectionString);
        this.groupBoxDataProvider.Controls.Add(this.comboBoxProvider);
        this.groupBoxDataProvider.Controls.Add(this.labelDatabaseClass);
        this.groupBoxDataProvider.Location = new System.Drawing.Point(3, 111);
        this.groupBoxDataProvider.Name = "groupBoxDataProvider";
        this.groupBoxDataProvider.Size = new System.Drawing.Size(406, 129);
        this.groupBoxDataProvider.TabIndex = 1;
        this.groupBoxDataProvider.TabStop = false;
        // 
        // tbConnectionString
        // 
        this.tbConnectionString.Location = new System.Drawing.Point(77, 44);
        this.tbConnectionString.Multiline = true;
        this.tbConnectionString.Name = "tbConnectionString";
        this.tbConnectionString.Size = new System.Drawing.Size(313, 75);
        this.tbConnectionString.TabIndex = 3;
        // 
        // labelConnectionString
        // 
        this.labelConnectionString.AutoSize = true;
        this.labelConnectionString.Location = new System.Drawing.Point(2, 49);
        this.labelConnectionString.Name = "labelConnectionString";
        this.labelConnectionString.Size = new System.Drawing.Size(77, 12);
        this.labelConnectionString.TabIndex = 2;
        this.labelConnectionString.Text = "连接字符串：";
        // 
        // comboBoxProvider
        // 
        this.comboBoxProvider.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.comboBoxProvider.FormattingEnabled = true;
        this.comboBoxProvider.Location = new System.Drawing.Point(75, 15);
        this.comboBoxProvider.Name = "comboBoxProvider";
        this.comboBoxProvider.Size = new System.Drawing.Size(229, 20);
        this.comboBoxProvider.TabIndex = 1;
        this.comboBoxProvider.SelectedIndexChanged += new System.EventHandler(this.comboBoxProvider_SelectedIndexChanged);
        // 
        // labelDatabaseClass
        // 
        this.labelDatabaseClass.AutoSize = true;
        this.labelDatabaseClass.Location = new System.Drawing.Point(24, 18);
        this.labelDatabaseClass.Name = "labelDatabaseClass";
        this.labelDatabaseClass.Size = new System.Drawing.Size(53, 12);
        this.labelDatabaseClass.TabIndex = 0;
        this.labelDatabaseClass.Text = "数据库：";
        // 
        // groupBoxService
        // 
        this.groupBoxService.Controls.Add(this.tbServiceName);
        this.groupBoxService.Controls.Add(this.labelServiceName);
        this.groupBoxService.Dock = System.Windows.Forms.DockStyle.Top;
        this.groupBoxService.Location = new System.Drawing.Point(3, 3);
        this.groupBoxService.Name = "groupBoxService";
        this.groupBoxService.Size = new System.Drawing.Size(406, 49);
        this.groupBoxService.TabIndex = 0;
        this.groupBoxService.TabStop = false;
        // 
        // tbServiceName
        // 
        this.tbServiceName.Location = new System.Drawing.Point(134, 17);
        this.tbServiceName.Name = "tbServiceName";
        this.tbServiceName.Size = new System.Drawing.Size(170, 21);
        this.tbServiceName.TabIndex = 0;
        // 
        // labelServiceName
        // 
        this.labelServiceName.AutoSize = true;
        this.labelServiceName.Location = new System.Drawing.Point(90, 21);
        this.labelServiceName.Name = "labelServiceName";
        this.labelServiceName.Size = new System.Drawing.Size(41, 12);
        this.labelServiceName.TabIndex = 0;
        this.labelServiceName.Text = "名称：";
        // 
        // tabPageParkConfig
        // 
        this.tabPageParkConfig.Controls.Add(this.buttonConnTest);
        this.tabPageParkConfig.Controls.Add(this.buttonPluginTabClose);
        this.tabPageParkConfig.Controls.Add(this.buttonPluginDelete);
        this.tabPageParkConfig.Controls.Add(this.buttonPluginNew);
        this.tabPageParkConfig.Controls.Add(this.listBoxPlugins);
        this.tabPageParkConfig.Location = new System.Drawing.Point(4, 21);
        this.tabPageParkConfig.Name = "tabPageParkConfig";
        this.tabPageParkConfig.Padding = new System.Windows.Forms.Padding(3);
        this.tabPageParkConfig.Size = new System.Drawing.Size(412, 292);
        this.tabPageParkConfig.TabIndex = 1;
        this.tabPageParkConfig.Text = "插件配置";
        this.tabPageParkConfig.UseVisualStyleBackColor = true;
        // 
        // buttonConnTest
        // 
        this.buttonConnTest.Location = new System.Drawing.Point(314, 100);
        this.buttonConnTest.Name = "buttonConnTest";
        this.buttonConnTest.Size = new System.Drawing.Size(85, 23);
        this.buttonConnTest.TabIndex = 4;
        this.buttonConnTest.Text = "测试连接";
        this.buttonConnTest.UseVisualStyleBackColor = true;
        this.buttonConnTest.Click += new System.EventHandler(this.buttonConnTest_Click);
        // 
        // buttonPluginTabClose
        // 
        this.buttonPluginTabClose.Location = new System.Drawing.Point(314, 135);
        this.buttonPluginTabClose.Name = "buttonStopService";
        this.buttonPluginTabClose.Size = new System.Drawing.Size(85, 23);
        this.buttonPluginTabClose.TabIndex = 3;
        this.buttonPluginTabClose.Text = "关闭";
        this.buttonPluginTabClose.UseVisualStyleBackColor = true;
        this.buttonPluginTabClose.Click += new System.EventHandler(this.buttonClose_Click);
        // 
        // buttonPluginDelete
        // 
        this.buttonPluginDelete.Location = new System.Drawing.Point(314, 66);
        this.buttonPluginDelete.Name = "buttonSaveAdvSetting";
        this.buttonPluginDelete.Size = new System.Drawing.Size(85, 23);
        this.buttonPluginDelete.TabIndex = 2;
        this.buttonPluginDelete.Text = "刷新";
        this.buttonPluginDelete.UseVisualStyleBackColor = true;
        this.buttonPluginDelete.Click += new System.EventHandler(this.buttonPluginDelete_Click);
        // 
        // buttonPluginNew
        // 
        this.buttonPluginNew.Location = new System.Drawing.Point(314, 31);
        this.buttonPluginNew.Name = "buttonPluginNew";
        this.buttonPluginNew.Size = new System.Drawing.Size(85, 23);
        this.buttonPluginNew.TabIndex = 1;
        this.buttonPluginNew.Text = "导入插件";
        this.buttonPluginNew.UseVisualStyleBackColor = true;
        this.buttonPluginNew.Click += new System.EventHandler(this.buttonPluginNew_Click);
        // 
        // listBoxStages
        // 
        this.listBoxPlugins.Dock = System.Windows.Forms.DockStyle.Left;
        this.listBoxPlugins.FormattingEnabled = true;
        this.listBoxPlugins.ItemHeight = 12;
        this.listBoxPlugins.Location = new System.Drawing.Point(3, 3);
        this.listBoxPlugins.Name = "listBoxStages";
        this.listBoxPlugins.Size = new System.Drawing.Size(291, 280);
        this.listBoxPlugins.Sorted = true;
        this.listBoxPlugins.TabIndex = 0;
        // 
        // tabPageTaskPlanItems
        // 
        this.tabPageTaskPlanItems.Controls.Add(this.btnSavePlanItems);
        this.tabPageTaskPlanItems.Controls.Add(this.propertyGridTaskPlanItem);
        this.tabPageTaskPlanItems.Controls.Add(this.btnDeletePlan);
        this.tabPageTaskPlanItems.Controls.Add(this.btnCreateTaskPlanItem);
        this.tabPageTaskPlanItems.Controls.Add(this.dgvTaskPlanItems);
        this.tabPageTaskPlanItems.Location = new System.Drawing.Point(4, 21);
        this.tabPageTaskPlanItems.Name = "tabPageTaskPlanItems";
        this.tabPageTaskPlanItems.Padding = new System.Windows.Forms.Padding(3);
        tabPageTaskPlanItems.Size = new System.Drawing.Size(412, 292);
        this.tabPageTaskPlanItems.TabIndex = 2;
        this.tabPageTaskPlanItems.Text = "任务计划";
        this.tabPageTaskPlanItems.UseVisualStyleBackColor = true;
        // 
        // btnSavePlanItems
        // 
        this.btnSavePlanItems.Location = new System.Drawing.Point(16, 261);
        this.btnSavePlanItems.Name = "btnDeletePlan";
        this.btnSavePlanItems.Size = new System.Drawing.Size(45, 23);
        this.btnSavePlanItems.TabIndex = 4;
        this.btnSavePlanItems.Text = "保存";
        this.btnSavePlanItems.UseVisualStyleBackColor = true;
        this.btnSavePlanItems.Click += new System.EventHandler(this.btnSavePlanItems_Click);
        // 
        // propertyGridStep
        // 
        this.propertyGridTaskPlanItem.Dock = System.Windows.Forms.DockStyle.Right;
        this.propertyGridTaskPlanItem.Location = new System.Drawing.Point(201, 3);
        this.propertyGridTaskPlanItem.Name = "propertyGridStep";
        this.propertyGridTaskPlanItem.Size = new System.Drawing.Size(208, 286);
        this.propertyGridTaskPlanItem.TabIndex = 3;
        // 
        // btnSaveStep
        // 
        this.btnDeletePlan.Location = new System.Drawing.Point(137, 261);
        this.btnDeletePlan.Name = "btnSaveStep";
        this.btnDeletePlan.Size = new System.Drawing.Size(45, 23);
        this.btnDeletePlan.TabIndex = 2;
        this.btnDeletePlan.Text = "刷新";
        this.btnDeletePlan.UseVisualStyleBackColor = true;
        this.btnDeletePlan.Click += new System.EventHandler(this.btnDeletePlan_Click);
        // 
        // btnCancelStep
        // 
        this.btnCreateTaskPlanItem.Location = new System.Drawing.Point(76, 261);
        this.btnCreateTaskPlanItem.Name = "btnCancelStep";
        this.btnCreateTaskPlanItem.Size = new System.Drawing.Size(45, 23);
        this.btnCreateTaskPlanItem.TabIndex = 1;
        this.btnCreateTaskPlanItem.Text = "保存";
        this.btnCreateTaskPlanItem.UseVisualStyleBackColor = true;
        this.btnCreateTaskPlanItem.Click += new System.EventHandler(this.btnCreateTaskPlanItem_Click);
        // 
        // dgvStepItems
        // 
        this.dgvTaskPlanItems.AllowUserToAddRows = false;
        this.dgvTaskPlanItems.AllowUserToDeleteRows = false;
        this.dgvTaskPlanItems.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
        this.dgvTaskPlanItems.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
        this.dgvTaskPlanItems.BackgroundColor = System.Drawing.SystemColors.ActiveCaptionText;
        this.dgvTaskPlanItems.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        this.dgvTaskPlanItems.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
        this.dataGridViewTextBoxColumn1,
        this.dataGridViewTextBoxColumn2,
        this.dataGridViewTextBoxColumn3});
        this.dgvTaskPlanItems.Location = new System.Drawing.Point(3, 3);
        this.dgvTaskPlanItems.MultiSelect = false;
        this.dgvTaskPlanItems.Name = "dgvStepItems";
        this.dgvTaskPlanItems.ReadOnly = true;
        this.dgvTaskPlanItems.RowHeadersVisible = false;
        this.dgvTaskPlanItems.RowTemplate.Height = 23;
        this.dgvTaskPlanItems.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
        this.dgvTaskPlanItems.Size = new System.Drawing.Size(192, 248);
        this.dgvTaskPlanItems.TabIndex = 0;
        this.dgvTaskPlanItems.SelectionChanged += new System.EventHandler(this.dgvTaskPlanItems_SelectionChanged);
        // 
        // dataGridViewTextBoxColumn1
        // 
        this.dataGridViewTextBoxColumn1.HeaderText = "ID";
        this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
        this.dataGridViewTextBoxColumn1.ReadOnly = true;
        this.dataGridViewTextBoxColumn1.Visible = false;
        // 
        // dataGridViewTextBoxColumn2
        // 
        this.dataGridViewTextBoxColumn2.FillWeight = 108.6294F;
        this.dataGridViewTextBoxColumn2.HeaderText = "名称";
        this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
        this.dataGridViewTextBoxColumn2.ReadOnly = true;
        // 
        // dataGridViewTextBoxColumn3
        // 
        this.dataGridViewTextBoxColumn3.FillWeight = 91.37056F;
        this.dataGridViewTextBoxColumn3.HeaderText = "完成次数";
        this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
        this.dataGridViewTextBoxColumn3.ReadOnly = true;
        // 
        // tabPagePluginVariable
        // 
        this.tabPagePluginVariable.Controls.Add(this.btnRemoveVariable);
        this.tabPagePluginVariable.Controls.Add(this.btnAddVariable);
        this.tabPagePluginVariable.Controls.Add(this.dgvVariables);
        this.tabPagePluginVariable.Location = new System.Drawing.Point(4, 21);
        this.tabPagePluginVariable.Name = "tabPagePluginVariable";
        this.tabPagePluginVariable.Size = new System.Drawing.Size(412, 292);
        this.tabPagePluginVariable.TabIndex = 3;
        this.tabPagePluginVariable.Text = "引擎外部变量";
        this.tabPagePluginVariable.UseVisualStyleBackColor = true;
        // 
        // btnRemoveVariable
        // 
        this.btnRemoveVariable.Location = new System.Drawing.Point(241, 257);
        this.btnRemoveVariable.Name = "btnCreateSchema";
        this.btnRemoveVariable.Size = new System.Drawing.Size(75, 23);
        this.btnRemoveVariable.TabIndex = 3;
        this.btnRemoveVariable.Text = "刷新";
        this.btnRemoveVariable.UseVisualStyleBackColor = true;
        this.btnRemoveVariable.Click += new System.EventHandler(this.btnRemoveVariable_Click);
        // 
        // btnAddVariable
        // 
        this.btnAddVariable.Location = new System.Drawing.Point(88, 258);
        this.btnAddVariable.Name = "btnAddVariable";
        this.btnAddVariable.Size = new System.Drawing.Size(75, 23);
        this.btnAddVariable.TabIndex = 2;
        this.btnAddVariable.Text = "保存";
        this.btnAddVariable.UseVisualStyleBackColor = true;
        this.btnAddVariable.Click += new System.EventHandler(this.btnAddVariable_Click);
        // 
        // dgvVariables
        // 
        this.dgvVariables.AllowUserToDeleteRows = false;
        dataGridViewCellStyle1.BackColor = System.Drawing.Color.Lavender;
        this.dgvVariables.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
        this.dgvVariables.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
        this.dgvVariables.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
        this.dgvVariables.BackgroundColor = System.Drawing.SystemColors.ActiveCaptionText;
        this.dgvVariables.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
        this.dgvVariables.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
        this.dgvVariables.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
        this.dataGridViewTextBoxColumn6,
        this.dataGridViewTextBoxColumn7});
        this.dgvVariables.Dock = System.Windows.Forms.DockStyle.Top;
        this.dgvVariables.EnableHeadersVisualStyles = false;
        this.dgvVariables.Location = new System.Drawing.Point(0, 0);
        this.dgvVariables.MultiSelect = false;
        this.dgvVariables.Name = "dgvVariables";
        this.dgvVariables.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
        this.dgvVariables.RowHeadersWidth = 20;
        this.dgvVariables.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
        this.dgvVariables.RowTemplate.Height = 23;
        this.dgvVariables.Size = new System.Drawing.Size(412, 245);
        this.dgvVariables.TabIndex = 1;
        // 
        // dataGridViewTextBoxColumn6
        // 
        this.dataGridViewTextBoxColumn6.FillWeight = 50.76142F;
        this.dataGridViewTextBoxColumn6.HeaderText = "变量名";
        this.dataGridViewTextBoxColumn6.Name = "dataGridViewTextBoxColumn6";
        // 
        // dataGridViewTextBoxColumn7
        // 
        this.dataGridViewTextBoxColumn7.FillWeight = 149.2386F;
        this.dataGridViewTextBoxColumn7.HeaderText = "变量值";
        this.dataGridViewTextBoxColumn7.Name = "dataGridViewTextBoxColumn7";
        // 
        // tabPageTrustClient
        // 
        this.tabPageTrustClient.Controls.Add(this.checkBoxTrustClient);
        this.tabPageTrustClient.Controls.Add(this.btnRemoveClient);
        this.tabPageTrustClient.Controls.Add(this.btnAddClient);
        this.tabPageTrustClient.Controls.Add(this.dgvTrustClient);
        this.tabPageTrustClient.Location = new System.Drawing.Point(4, 21);
        this.tabPageTrustClient.Name = "tabPageTrustClient";
        this.tabPageTrustClient.Padding = new System.Windows.Forms.Padding(3);
        this.tabPageTrustClient.Size = new System.Drawing.Size(412, 292);
        this.tabPageTrustClient.TabIndex = 4;
        this.tabPageTrustClient.Text = "可信IP";
        this.tabPageTrustClient.UseVisualStyleBackColor = true;
        // 
        // checkBoxTrustClient
        // 
        this.checkBoxTrustClient.AutoSize = true;
        this.checkBoxTrustClient.Checked = true;
        this.checkBoxTrustClient.CheckState = System.Windows.Forms.CheckState.Checked;
        this.checkBoxTrustClient.Location = new System.Drawing.Point(18, 231);
        this.checkBoxTrustClient.Name = "checkBoxTrustClient";
        this.checkBoxTrustClient.Size = new System.Drawing.Size(84, 16);
        this.checkBoxTrustClient.TabIndex = 7;
        this.checkBoxTrustClient.Text = "启用IP验证";
        this.checkBoxTrustClient.UseVisualStyleBackColor = true;
        this.checkBoxTrustClient.Click += new System.EventHandler(this.CheckBoxTrustClient_Click);
        // 
        // btnRemoveClient
        // 
        this.btnRemoveClient.Location = new System.Drawing.Point(241, 254);
        this.btnRemoveClient.Name = "btnRemoveClient";
        this.btnRemoveClient.Size = new System.Drawing.Size(75, 23);
        this.btnRemoveClient.TabIndex = 6;
        this.btnRemoveClient.Text = "刷新";
        this.btnRemoveClient.UseVisualStyleBackColor = true;
        this.btnRemoveClient.Click += new System.EventHandler(this.btnDelClient_Click);
        // 
        // btnAddClient
        // 
        this.btnAddClient.Location = new System.Drawing.Point(88, 255);
        this.btnAddClient.Name = "btnAddClient";
        this.btnAddClient.Size = new System.Drawing.Size(75, 23);
        this.btnAddClient.TabIndex = 5;
        this.btnAddClient.Text = "保存";
        this.btnAddClient.UseVisualStyleBackColor = true;
        this.btnAddClient.Click += new System.EventHandler(this.btnAddClient_Click);
        // 
        // dgvTrustClient
        // 
        this.dgvTrustClient.AllowUserToDeleteRows = false;
        dataGridViewCellStyle2.BackColor = System.Drawing.Color.Lavender;
        this.dgvTrustClient.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle2;
        this.dgvTrustClient.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
        this.dgvTrustClient.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
        this.dgvTrustClient.BackgroundColor = System.Drawing.SystemColors.ActiveCaptionText;
        this.dgvTrustClient.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
        this.dgvTrustClient.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
        this.dgvTrustClient.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
        this.dataGridViewTextBoxColumn4,
        this.dataGridViewTextBoxColumn5});
        this.dgvTrustClient.Dock = System.Windows.Forms.DockStyle.Top;
        this.dgvTrustClient.EnableHeadersVisualStyles = false;
        this.dgvTrustClient.Location = new System.Drawing.Point(3, 3);
        this.dgvTrustClient.MultiSelect = false;
        this.dgvTrustClient.Name = "dgvTrustClient";
        this.dgvTrustClient.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
        this.dgvTrustClient.RowHeadersWidth = 20;
        this.dgvTrustClient.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
        this.dgvTrustClient.RowTemplate.Height = 23;
        this.dgvTrustClient.Size = new System.Drawing.Size(406, 222);
        this.dgvTrustClient.TabIndex = 4;
        // 
        // dataGridViewTextBoxColumn4
        // 
        this.dataGridViewTextBoxColumn4.FillWeight = 80.76142F;
        this.dataGridViewTextBoxColumn4.HeaderText = "IP";
        this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
        // 
        // dataGridViewTextBoxColumn5
        // 
        this.dataGridViewTextBoxColumn5.FillWeight = 149.2386F;
        this.dataGridViewTextBoxColumn5.HeaderText = "备注";
        this.dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
        // 
        // btnStartService
        // 
        this.btnStartService.Location = new System.Drawing.Point(17, 29);
        this.btnStartService.Name = "btnReset";
        this.btnStartService.Size = new System.Drawing.Size(75, 23);
        this.btnStartService.TabIndex = 1;
        this.btnStartService.Text = "启动服务";
        this.btnStartService.UseVisualStyleBackColor = true;
        this.btnStartService.Click += new System.EventHandler(this.btnStartService_Click);
        // 
        // btnStopService
        // 
        this.btnStopService.Location = new System.Drawing.Point(17, 74);
        this.btnStopService.Name = "btnStopService";
        this.btnStopService.Size = new System.Drawing.Size(75, 23);
        this.btnStopService.TabIndex = 2;
        this.btnStopService.Text = "停止服务";
        this.btnStopService.UseVisualStyleBackColor = true;
        this.btnStopService.Click += new System.EventHandler(this.btnStopService_Click);
        // 
        // openFileDialog
        // 
        this.openFileDialog.Filter = "插件文件(*.dll)|*.dll";
        this.openFileDialog.Multiselect = true;
        this.openFileDialog.Title = "选择工作流插件文件";
        // 
        // fbdLogPath
        // 
        this.fbdLogPath.RootFolder = System.Environment.SpecialFolder.MyComputer;
        // 
        // button2
        // 
        this.btnImport.Location = new System.Drawing.Point(17, 272);
        this.btnImport.Name = "button2";
        this.btnImport.Size = new System.Drawing.Size(75, 23);
        this.btnImport.TabIndex = 3;
        this.btnImport.Text = "导入配置";
        this.btnImport.UseVisualStyleBackColor = true;
        this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
        // 
        // FormMain
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.BackColor = System.Drawing.SystemColors.ControlLight;
        this.ClientSize = new System.Drawing.Size(534, 317);
        this.Controls.Add(this.btnImport);
        this.Controls.Add(this.btnStopService);
        this.Controls.Add(this.btnStartService);
        this.Controls.Add(this.tabControl);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "FormMain";
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = "服务引擎配置工具";
        this.Load += new System.EventHandler(this.FormSettings_Load);
        this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormMain_FormClosed);
        this.tabControl.ResumeLayout(false);
        this.tabPageServiceConfig.ResumeLayout(false);
        this.groupBoxAdvanceSetting.ResumeLayout(false);
        this.groupBoxAdvanceSetting.PerformLayout();
        this.groupBoxDataProvider.ResumeLayout(false);
        this.groupBoxDataProvider.PerformLayout();
        this.groupBoxService.ResumeLayout(false);
        this.groupBoxService.PerformLayout();
        this.tabPageParkConfig.ResumeLayout(false);
        this.tabPageTaskPlanItems.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.dgvTaskPlanItems)).EndInit();
        this.tabPagePluginVariable.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.dgvVariables)).EndInit();
        this.tabPageTrustClient.ResumeLayout(false);
        this.tabPageTrustClient.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.dgvTrustClient)).EndInit();
        this.ResumeLayout(false);

    }

    /// <summary>
    /// Closing raises FormClosed, which restarts the service if settings were saved during this
    /// session.
    /// </summary>
    private void buttonClose_Click(object sender, EventArgs e)
    {
        this.Close();
    }

    private void btnSetting_Click(object sender, EventArgs e)
    {
        // Each indexer below assumes its key already exists in the file. A missing key returns
        // null, so the assignment throws before anything is saved.
        System.Configuration.Configuration cfg = ConfigActor.GetAppConfig(configFile);
        cfg.AppSettings.Settings["ServiceName"].Value = tbServiceName.Text;
        // Encrypted with empty key and IV. FormSettings_Load decrypts with the same empty pair, so
        // both sides must change together or the stored string becomes unreadable.
        cfg.AppSettings.Settings["ConnectionString"].Value = CryptActor.DESEncrypt(tbConnectionString.Text, string.Empty, string.Empty);
        // SelectedValue is the dictionary Key, so the stored provider is "SqlServer", "Oracle" or
        // "MySql", never the display text.
        cfg.AppSettings.Settings["Provider"].Value = comboBoxProvider.SelectedValue.ToString();
        // The log folder is stored as shown, including the default that Load fills in when the
        // setting is empty.
        cfg.AppSettings.Settings["LogFolder"].Value = textBoxLogPath.Text;
        // All four values are written in this one Save call. Nothing reaches the file if an
        // earlier line threw.
        cfg.Save();

        // Later saves still write the file, but they show no message.
        if (!_isSettingsChanged)
        {
            _isSettingsChanged = true;
            MessageBox.Show("引擎配置完成！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }

    /// <summary>
    /// Fills the controls from the config file. The provider must be selected before the connection
    /// string is decrypted into the textbox, because the selection change handler overwrites the
    /// textbox with a template.
    /// </summary>
    private void FormSettings_Load(object sender, EventArgs e)
    {
        // The MySql entry's key and display text differ. This is why
        // comboBoxProvider_SelectedIndexChanged matches the display text "MySql数据库" instead of
        // "MySql".
        IDictionary dict = new Hashtable();
        dict["SqlServer"] = "SqlServer";
        dict["Oracle"] = "Oracle";
        dict["MySql"] = "MySql数据库";

        // Key is the value stored in config and Value is the text shown. The Hashtable gives no
        // fixed item order.
        comboBoxProvider.DataSource = ConvertActor.FromHashTable(dict);
        comboBoxProvider.DisplayMember = "Value";
        comboBoxProvider.ValueMember = "Key";

        // Reads the same file that btnSetting_Click and CheckBoxTrustClient_Click write.
        var cfg = ConfigActor.GetAppConfig(configFile);
        // bool.Parse throws if the setting is missing or is not "True"/"False", and that aborts
        // the rest of the load.
        checkBoxTrustClient.Checked = bool.Parse(cfg.AppSettings.Settings["IsTrustClient"].Value);
        tbServiceName.Text = cfg.AppSettings.Settings["ServiceName"].Value;
        textBoxLogPath.Text = cfg.AppSettings.Settings["LogFolder"].Value;
        // An empty log folder falls back to a "LogFolder" subfolder of the application path. This
        // is only saved to config when the user clicks save.
        if (textBoxLogPath.Text == string.Empty)
            textBoxLogPath.Text = Path.Combine(WFConfiguration.Instance.ApplicationPath, "LogFolder");
        // This fires comboBoxProvider_SelectedIndexChanged, which puts a template into
        // tbConnectionString. The stored string is loaded afterwards and replaces it.
        comboBoxProvider.SelectedValue = cfg.AppSettings.Settings["Provider"].Value;

        string connectionString = cfg.AppSettings.Settings["ConnectionString"].Value;
        // An empty setting leaves the provider template in place instead of decrypting nothing.
        if (!string.IsNullOrEmpty(connectionString))
            tbConnectionString.Text = CryptActor.DESDecrypt(connectionString, string.Empty, string.Empty);

        // ServiceController throws when the service is not installed or cannot be queried. In that
        // case both start and stop stay disabled.
        try
        {
            ServiceController serviceController = new ServiceController(ServiceName);
            // Any state other than Running counts as not running, including StartPending and
            // StopPending, so Stop is disabled and Start enabled in those states.
            btnStopService.Enabled = serviceController.Status == ServiceControllerStatus.Running;
            // Start is enabled exactly when the service is not running.
            btnStartService.Enabled = !btnStopService.Enabled;
        }
        catch
        {
            btnStopService.Enabled = false;
            btnStartService.Enabled = false;
        }

        // The list shows each item's Value, the full path. Each item's Key is the file name, which
        // the delete and import handlers use to find entries.
        listBoxPlugins.DataSource = LoadPlugins();
        listBoxPlugins.DisplayMember = "Value";
        listBoxPlugins.ValueMember = "Key";
    }
    /// <summary>
    /// 停止服务
    /// </summary>
    private void StopService()
    {
        // Stops only a running service. WaitForStatus has no timeout here, so the UI thread blocks
        // until the service reports Stopped.
        ServiceController serviceController = new ServiceController();
        serviceController.ServiceName = ServiceName;
        
        if (serviceController.Status == ServiceControllerStatus.Running)
        {
            // Neither this method nor btnStopService_Click catches exceptions, so if Stop throws,
            // the buttons keep their previous state.
            serviceController.Stop();

            // wait for service stop
            serviceController.WaitForStatus(ServiceControllerStatus.Stopped);
        }
    }
    /// <summary>
    /// 写入注册表时间戳并启动服务
    /// </summary>
    private void CreateRegsTimestamp()
    {
        // Writes an encrypted timestamp under HKLM before starting the service. This needs rights
        // to write HKLM.
        RegeditActor regeditActor = new RegeditActor(RegeditKeys.LocalMachine);

        try
        {
            // The "G" format follows the current culture, so the stored text varies with the
            // machine's regional settings.
            DateTime dt = DateTime.Now;

            // encrpt the value
            var key = "<DES_KEY>";
            var keyIv = "<DES_IV>";

            // The formatted local time is encrypted before it is stored, so the registry holds
            // only the encrypted text.
            string theTimestamp = CryptActor.DESEncrypt(dt.ToString("G"), key, keyIv);
            // add timestamp to key
            var result = regeditActor.SetRegVal(@"SOFTWARE\GalmeLix\", "RegsTimestamp", theTimestamp);
        }
        finally
        {
            // Released in finally so the registry handle is closed even if encryption or the write
            // throws. The service start below is skipped in that case.
            regeditActor.Dispose();
            regeditActor = null;
        }

        // start service
        ServiceController serviceController = new ServiceController();
        // A new controller is created after the registry write, so Status is read fresh instead of
        // from an earlier query.
        serviceController.ServiceName = ServiceName;

        // Starting an already running service would throw, so only a non-running service is
        // started. The wait has no timeout.
        if (serviceController.Status != ServiceControllerStatus.Running)
        {
            // When called from RestartService, the service has just reached Stopped, so this
            // branch normally runs and restarts it.
            serviceController.Start();

            // wait for service start
            serviceController.WaitForStatus(ServiceControllerStatus.Running);
        }
    }

    /// <summary>
    /// 重启服务
    /// </summary>
    private void RestartService()
    {
        // Stop comes first so the start that follows loads the newly saved configuration.
        StopService();
        // CreateRegsTimestamp both writes the timestamp and starts the service, so no separate
        // start call follows.
        CreateRegsTimestamp();
    }

    /// <summary>
    /// 加载插件名称列表
    /// </summary>
    /// <returns></returns>
    private DictionaryEntry[] LoadPlugins()
    {
        // Returns file name → full path pairs for every DLL in the plugin folder. The folder is
        // created if absent, so an empty list is returned rather than an exception.
        if (!Directory.Exists(pluginFolder))
        {
            Directory.CreateDirectory(pluginFolder);
        }

        IDictionary dict = new Hashtable();
        // Only files directly in the plugin folder are listed, not those in subfolders.
        string[] files = Directory.GetFiles(pluginFolder, "*.dll");

        foreach (string plugin in files)
        {
            // Key is the file name. For example "C:\app\Plugin\A.dll" gives
            // "A.dll".
            dict[Path.GetFileName(plugin)] = plugin;
        }

        // The order follows the Hashtable, so the array is not sorted by name here.
        return ConvertActor.FromHashTable(dict);
    }

    /// <summary>
    /// 停止服务
    /// </summary>
    private void btnStopService_Click(object sender, EventArgs e)
    {
        StopService();
        // The buttons change only after StopService returns. That happens once the service reports
        // Stopped, or at once if it was not running.
        this.btnStopService.Enabled = false;
        this.btnStartService.Enabled = true;
    }

    #region Form event handlers

    // start the service
    private void btnStartService_Click(object sender, EventArgs e)
    {
        // Each start from this tool goes through CreateRegsTimestamp, so the registry timestamp is
        // rewritten before every start.
        CreateRegsTimestamp();
        this.btnStopService.Enabled = true;
        this.btnStartService.Enabled = false;
    }

    private void FormMain_FormClosed(object sender, FormClosedEventArgs e)
    {
        // Only a saved configuration triggers the stop/timestamp/start sequence when the form
        // closes.
        if (_isSettingsChanged)
        {
            // Runs on the UI thread after the window has closed, and blocks until the service has
            // stopped and started again.
            RestartService();
        }
    }

    // remove plugin
    private void buttonPluginDelete_Click(object sender, EventArgs e)
    {
        // Nothing happens when the list is empty or nothing is selected.
        if (listBoxPlugins.SelectedItem == null)
        {
            return;
        }

        // Key is the file name shown in the prompt, and Value is the path that gets deleted.
        DictionaryEntry dictionaryEntry = (DictionaryEntry)listBoxPlugins.SelectedItem;

        if (MessageBox.Show(string.Format("确定要删除 {0}？", dictionaryEntry.Key.ToString()), "询问", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.Yes)
        {
            try
            {
                // The file is deleted before the list changes, so if the delete fails the list
                // still shows the plugin.
                File.Delete(dictionaryEntry.Value.ToString());
                // The bound array has a fixed length, so the entry is removed from a Hashtable
                // copy and a new array is bound.
                Hashtable hashTable = ConvertActor.FromDictionaryEntryArray((DictionaryEntry[])listBoxPlugins.DataSource);
                hashTable.Remove(dictionaryEntry.Key);

                listBoxPlugins.DataSource = ConvertActor.FromHashTable(hashTable);
                listBoxPlugins.DisplayMember = "Value";
                listBoxPlugins.ValueMember = "Key";
            }
            catch (Exception ex)
            {
                // Failures in both the file delete and the rebinding end up here, and the list
                // stays as it was before the failing step.
                MessageBox.Show(ex.Message, "出错了", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }

    // import and replace
    private void buttonPluginNew_Click(object sender, EventArgs e)
    {
        if (openFileDialog.ShowDialog() != DialogResult.OK)
            return;

        // Working copy of the current list, keyed by file name, used to detect duplicates.
        Hashtable hashTable = ConvertActor.FromDictionaryEntryArray((DictionaryEntry[])listBoxPlugins.DataSource);

        try
        {
            // Multiselect is on, so several DLLs can be imported in one pass. An exception stops
            // the loop at that file, and later files are not copied.
            foreach (var pluginPath in openFileDialog.FileNames)
            {
                string pluginName = Path.GetFileName(pluginPath);

                //如果检测到已存在该插件，则询问
                if (hashTable.Contains(pluginName) &&
                   MessageBox.Show(string.Format("发现 {0} 已存在，需要更新吗？", pluginName), "询问",
                       MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                    continue;

                // The last argument overwrites an existing file once the user agreed to update it.
                File.Copy(pluginPath, pluginFolder + pluginName, true);
                // For example, picking D:\x\A.dll when A.dll is already listed asks first.
                // Answering No skips the file. Answering Yes overwrites pluginFolder + "A.dll" and
                // keeps the same key with the same path.
                hashTable[pluginName] = pluginFolder + pluginName;
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "出错了", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        // Rebinds even after an exception, so files copied before the failure still appear in the
        // list.
        listBoxPlugins.DataSource = ConvertActor.FromHashTable(hashTable);
        listBoxPlugins.DisplayMember = "Value";
        listBoxPlugins.ValueMember = "Key";
    }

    private void btnCreateSchema_Click(object sender, EventArgs e)
    {
        if (MessageBox.Show("增加/修改/删除可信IP清除现有的所有可信IP，确认要创建可信IP表吗？", "询问", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
            return;
        // The global configuration takes the unsaved screen values before CreateSchema runs
        // against that database.
        WFConfiguration.Instance.ConnectionString = tbConnectionString.Text;
        // SelectedValue is the provider key, the same form that the save handler writes to config.
        WFConfiguration.Instance.Provider = comboBoxProvider.SelectedValue.ToString();

        try
        {
            // The config file is not changed here, so the service keeps its saved connection
            // settings until the save button is used.
            new WFApplication().CreateSchema("");
            MessageBox.Show("创建成功了！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        catch (Exception ex)
        {
            // A failure is shown with the same information icon as success; only the text differs.
            MessageBox.Show("创建失败：" + ex.Message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }

    private void buttonLogPath_Click(object sender, EventArgs e)
    {
        // Cancelling leaves the text unchanged. The chosen folder is stored only when the save
        // button is clicked.
        if (fbdLogPath.ShowDialog() == DialogResult.OK)
            textBoxLogPath.Text = fbdLogPath.SelectedPath;
    }

    private void comboBoxProvider_SelectedIndexChanged(object sender, EventArgs e)
    {
        string connection = string.Empty;
        // Chosen by the displayed text. Any change of provider discards what was typed in the
        // connection string.
        switch (comboBoxProvider.Text)
        {
            // For example, selecting the entry shown as "MySql数据库" gives the MySql template, while
            // selecting "SqlServer" falls to the default branch.
            case "Oracle":
                connection = "Data Source=实例名称;User ID=用户名;Password=密码";
                break;
            case "MySql数据库":
                connection = "server=数据库地址;database=数据库名称;user id=用户名;password=密码；port=3306";
                break;
            // SqlServer and any text not matched above get this template.
            default:
                connection = @"Data Source=数据库地址;Database=数据库名称;Trusted_Connection=False;User ID=用户名;Password=密码";
                break;
        }

        tbConnectionString.Text = connection;
    }

    #endregion

    #region TaskPlanItems

    /// <summary>
    /// 获取会话
    /// </summary>
    /// <returns></returns>
    private ISession GetSession()
    {
        // The factory is built once from the screen values and then reused. Editing the provider
        // or connection string afterwards has no effect until a failure clears it. On failure this
        // returns null, so every caller must check for null.
        try
        {
            if (this.sessionFactory == null)
            {
                // The new WFApplication is not kept. It is constructed before the factory is
                // built, so any work its construction does happens first.
                new WFApplication();

                // BuildGlobalFactory replaces the process-wide factory. Its reference is cached
                // next, so later calls reuse it and skip this block.
                DBSessionFactory.BuildGlobalFactory(this.comboBoxProvider.SelectedValue.ToString(),
                    this.tbConnectionString.Text);
                this.sessionFactory = DBSessionFactory.GetGlobalFactory();
            }

            ISession session = this.sessionFactory.CreateSession();
            // Open can throw even when the factory was built. The catch then drops the cache, so
            // the next call rebuilds from the current screen values.
            session.Open();

            return session;
        }
        catch
        {
            this.sessionFactory = null;
            MessageBox.Show("连接失败！请检查连接信息和可信IP.", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);

            return null;
        }
    }

    private void dgvTaskPlanItems_SelectionChanged(object sender, EventArgs e)
    {
        // Also fires with no selection, for example while rows are being cleared.
        if (this.dgvTaskPlanItems.SelectedRows.Count == 0)
            return;

        // Tag holds the WFTaskPlan itself, so property grid edits change that object directly and
        // are written on the next save.
        this.propertyGridTaskPlanItem.SelectedObject = this.dgvTaskPlanItems.SelectedRows[0].Tag;
        this.propertyGridTaskPlanItem.ExpandAllGridItems();
    }

    private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
    {

        // These indices depend on the order in which the tabs were added: 2 is task plans, 3 is
        // variables, 4 is trusted addresses.
        switch (this.tabControl.SelectedIndex)
        {
            case 2: //任务计划
                ISession session = this.GetSession();

                if (session != null)
                {
                    // Clearing first means each visit to this tab replaces any unsaved rows and
                    // edits with the database contents.
                    this.dgvTaskPlanItems.Rows.Clear();
                    IList objs = session.Load(typeof(WFTaskPlan), true);

                    for (int i = 0; i < objs.Count; i++)
                    {
                        WFTaskPlan stepPlan = objs[i] as WFTaskPlan;
                        int idx = this.dgvTaskPlanItems.Rows.Add();
                        dgvTaskPlanItems.Rows[idx].Tag = stepPlan;
                        // The hidden first column marks the row state. "modified" rows already
                        // exist in the database and are updated on save.
                        dgvTaskPlanItems.Rows[idx].SetValues(new object[] { "modified", stepPlan.Name, stepPlan.Runnedtimes });
                    }

                    if (dgvTaskPlanItems.Rows.Count > 0)
                        this.propertyGridTaskPlanItem.SelectedObject = this.dgvTaskPlanItems.Rows[0].Tag;
                    else
                        this.propertyGridTaskPlanItem.SelectedObject = null;

                    // Returns the session to the shared factory. Every path that opens a session
                    // must reclaim it.
                    DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
                }

                break;
            case 3: //引擎外部变量
                // Reuses the session variable declared in case 2, because C# switch sections share
                // one scope.
                session = this.GetSession();

                if (session != null)
                {
                    // As with task plans, unsaved variable rows are dropped each time this tab is
                    // selected.
                    this.dgvVariables.Rows.Clear();
                    IList objs = session.Load(typeof(WFVariables), true);

                    for (int i = 0; i < objs.Count; i++)
                    {
                        WFVariables variable = objs[i] as WFVariables;
                        int idx = this.dgvVariables.Rows.Add();

                        // No object is stored on the row, so save and delete find variables again
                        // by the name cell.
                        dgvVariables.Rows[idx].SetValues(new object[] { variable.Name, variable.Value });
                    }

                    DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
                }
                break;
            case 4: //可信IP
                session = this.GetSession();
                if (session != null)
                {
                    this.dgvTrustClient.Rows.Clear();
                    IList objs = session.Load(typeof(WFTrustClient), true);

                    for (int i = 0; i < objs.Count; i++)
                    {
                        WFTrustClient client = objs[i] as WFTrustClient;
                        int idx = this.dgvTrustClient.Rows.Add();

                        // The address cell is the only link back to the stored record. Saving and
                        // deleting look clients up by it.
                        this.dgvTrustClient.Rows[idx].SetValues(new object[] { client.ip, client.Note });
                    }

                    DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
                }
                break;

        }
    }

    private void btnCreateTaskPlanItem_Click(object sender, EventArgs e)
    {
        // The new plan exists only in the grid until the plan save button is used. Leaving the tab
        // and coming back clears it.
        WFTaskPlan item = new WFTaskPlan();
        item.Name = StringResolver.ResolveString(-920225551);

        int idx = this.dgvTaskPlanItems.Rows.Add();
        dgvTaskPlanItems.Rows[idx].Tag = item;
        // "normal" marks a row that has not been stored yet. Saving inserts it instead of updating
        // it.
        dgvTaskPlanItems.Rows[idx].SetValues(new object[] { "normal", item.Name, item.Runnedtimes });
        // Selecting the row raises SelectionChanged, which also points the property grid at this
        // item. The next line sets it directly in either case.
        dgvTaskPlanItems.Rows[idx].Selected = true;

        this.propertyGridTaskPlanItem.SelectedObject = item;
    }

    private void btnSavePlanItems_Click(object sender, EventArgs e)
    {
        // One session serves every row, and it is reclaimed after the loop.
        ISession session = this.GetSession();

        if (session != null)
        {
            foreach (DataGridViewRow row in dgvTaskPlanItems.Rows)
            {
                // Rows with any other marker are neither inserted nor updated. After saving, every
                // row becomes "modified", so saving again updates rather than inserting a
                // duplicate.
                if (row.Cells[0].Value.ToString() == "normal")
                    session.Insert(row.Tag);
                else if (row.Cells[0].Value.ToString() == "modified")
                    session.Update(row.Tag);

                WFTaskPlan item = row.Tag as WFTaskPlan;
                row.Cells[0].Value = "modified";
                // The name cell is refreshed from the object, since the property grid edits the
                // object but not the grid cell.
                row.Cells[1].Value = item.Name;
            }

            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
            MessageBox.Show("创建成功了！");
        }
    }

    private void btnDeletePlan_Click(object sender, EventArgs e)
    {
        // MultiSelect is off, so at most one row is deleted.
        if (dgvTaskPlanItems.SelectedRows.Count == 0)
            return;

        if (MessageBox.Show("确定要删除选中项？", "询问", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
            return;

        ISession session = GetSession();

        if (session != null)
        {
            DataGridViewRow dgvRow = dgvTaskPlanItems.SelectedRows[0];

            // The Tag object is passed to Delete whether or not the row was ever saved. The grid
            // row is removed afterwards.
            session.Delete(dgvRow.Tag);
            dgvTaskPlanItems.Rows.Remove(dgvRow);

            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }
    }

    private void btnAddVariable_Click(object sender, EventArgs e)
    {
        ISession session = GetSession();
        if (session != null)
        {
            try
            {
                foreach (DataGridViewRow dgvRow in this.dgvVariables.Rows)
                {
                    // Skips the grid's empty placeholder row for new entries.
                    if (dgvRow.IsNewRow)
                        continue;

                    // The name is the lookup key. An absent row is inserted and an existing one is
                    // updated, so renaming a name cell inserts a new variable and leaves the old
                    // one in place.
                    object obj = session.Load(typeof(WFVariables), dgvRow.Cells[0].Value.ToString(), true);


                    if (obj == null)
                    {
                        WFVariables variable = new WFVariables();
                        variable.Name = dgvRow.Cells[0].Value == null ? string.Empty : dgvRow.Cells[0].Value.ToString();
                        variable.Value = dgvRow.Cells[1].Value == null ? string.Empty : dgvRow.Cells[1].Value.ToString();
                        session.Insert(variable);
                    }
                    else
                    {
                        WFVariables variable = obj as WFVariables;
                        variable.Name = dgvRow.Cells[0].Value == null ? string.Empty : dgvRow.Cells[0].Value.ToString();
                        variable.Value = dgvRow.Cells[1].Value == null ? string.Empty : dgvRow.Cells[1].Value.ToString();
                        session.Update(variable);
                    }

                }
            }
            finally
            {
                // The finally returns the session even when a row throws. The exception then
                // propagates, and the success message below is skipped.
                DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
            }

            MessageBox.Show("保存成功了！");
        }
    }

    private void btnRemoveVariable_Click(object sender, EventArgs e)
    {
        // MultiSelect is off, and the new-entry placeholder row is excluded below, so only one
        // real row is considered.
        if (dgvVariables.SelectedRows.Count == 0)
            return;

        if (dgvVariables.SelectedRows[0].IsNewRow)
            return;

        if (MessageBox.Show("确定要删除选中项？", "询问", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
            return;

        var session = GetSession();
        if (session != null)
        {
            var dgvRow = dgvVariables.SelectedRows[0];

            // A row whose name is not in the database is still removed from the grid.
            var obj = session.Load(typeof(WFVariables), dgvRow.Cells[0].Value.ToString(), true);
            if (obj != null)
                session.Delete(obj);

            // The session is reclaimed before the grid row is removed.
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
            dgvVariables.Rows.Remove(dgvRow);
        }
    }
    #endregion

    #region trust client
    /// <summary>
    /// 保存可信IP
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void btnAddClient_Click(object sender, EventArgs e)
    {
        // Any failure, including a missing table, is reported as the trusted-address table needing
        // to be created.
        try
        {
            // GetSession shows its own message and returns null on connection failure. The outer
            // catch therefore sees only errors from Load, Insert or Update.
            ISession session = GetSession();

            if (session != null)
            {
                try
                {
                    foreach (DataGridViewRow dgvRow in this.dgvTrustClient.Rows)
                    {
                        if (dgvRow.IsNewRow)
                            continue;

                        // The address is the key. Editing the address cell inserts a new record
                        // instead of changing the old one.
                        object obj = session.Load(typeof(WFTrustClient), dgvRow.Cells[0].Value.ToString(), true);


                        if (obj == null)
                        {
                            WFTrustClient client = new WFTrustClient();
                            client.ip = dgvRow.Cells[0].Value == null ? string.Empty : dgvRow.Cells[0].Value.ToString();
                            client.Note = dgvRow.Cells[1].Value == null ? string.Empty : dgvRow.Cells[1].Value.ToString();
                            session.Insert(client);
                        }
                        else
                        {
                            WFTrustClient client = obj as WFTrustClient;
                            client.ip = dgvRow.Cells[0].Value == null ? string.Empty : dgvRow.Cells[0].Value.ToString();
                            client.Note = dgvRow.Cells[1].Value == null ? string.Empty : dgvRow.Cells[1].Value.ToString();
                            session.Update(client);
                        }

                    }
                }
                finally
                {
                    // This inner finally reclaims the session before the outer catch shows its
                    // message.
                    DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
                }

                MessageBox.Show("保存成功了！");
            }
        }
        catch
        {
            MessageBox.Show("请将 可信IP 表创建好再使用此功能");
        }
    }
    /// <summary>
    /// 删除可信IP
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void btnDelClient_Click(object sender, EventArgs e)
    {
        if (dgvTrustClient.SelectedRows.Count == 0)
            return;

        if (dgvTrustClient.SelectedRows[0].IsNewRow)
            return;

        if (MessageBox.Show("确定要删除选中项？", "询问", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
            return;

        try
        {
            ISession session = GetSession();
            if (session != null)
            {
                var dgvRow = dgvTrustClient.SelectedRows[0];

                // The record is found by the address cell. An address that is not in the database
                // still loses its grid row.
                var obj = session.Load(typeof(WFTrustClient), dgvRow.Cells[0].Value.ToString(), true);
                if (obj != null)
                    session.Delete(obj);

                DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
                dgvTrustClient.Rows.Remove(dgvRow);
            }
        }
        catch
        {
            MessageBox.Show("请将 可信IP 表创建好再使用此功能");
        }
    }
    #endregion

    /// <summary>
    /// Process.Start on a folder path opens that folder through the shell.
    /// </summary>
    private void btnImport_Click(object sender, EventArgs e)
    {
        // Relative to the current working directory, not to the application path.
        System.Diagnostics.Process.Start(@"DBScripts\");
    }

    private void CheckBoxTrustClient_Click(object sender, EventArgs e)
    {
        System.Configuration.Configuration cfg = ConfigActor.GetAppConfig(configFile);
        // Click fires after the checkbox has toggled, so Checked is the new state. It is written
        // to config immediately, without waiting for the save button.
        cfg.AppSettings.Settings["IsTrustClient"].Value = checkBoxTrustClient.Checked.ToString();
        // bool.ToString writes "True" or "False", which bool.Parse in Load and in WFConfiguration
        // accepts. The service reads this setting as Firewall on its next start.
        // _isSettingsChanged is not set here, so closing the form does not restart the service for
        // this change alone.
        cfg.Save();
        MessageBox.Show("IP验证状态修改成功！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
    }

    private void buttonConnTest_Click(object sender, EventArgs e)
    {
        // Opens AssemblyPickerForm modally and blocks until it closes.
        new AssemblyPickerForm().ShowDialog();
    }
}
