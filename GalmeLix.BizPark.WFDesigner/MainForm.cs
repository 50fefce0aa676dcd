/*
 * Hosts a drawing control and sends each menu and toolbar click to a WFDesignHandler, which does
 * the document work. The handler is built in Forms_Load, after the global client application is
 * created and the control's stencil paths and optional template are set, so every click handler
 * depends on Load having run first. A file name passed to the constructor, or the first file
 * dropped on the form, is opened through that same handler. On close the user may save, then
 * ReleaseVisioVarialbles is called and the handler is cleared.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;

using Microsoft.Office.Interop.Visio;

using GalmeLix.BizPark.Basic;


using GalmeLix.BizPark.WFDesigner;


public sealed partial class MainForm : Form
{
    /// <summary>
    /// Assigned in Forms_Load and set back to null in Forms_FormClosed, so it is null before Load
    /// and after close.
    /// </summary>
    WFDesignHandler handler;
    string fileName;

    public MainForm()
    {
        InitializeComponent();

    }
    /// <summary>
    /// Chains to the parameterless constructor so the controls exist; the file is only stored here
    /// and opened in Forms_Load once the handler exists.
    /// </summary>
    public MainForm(string fileName)
        : this()
    {
        this.fileName = fileName;
    }

    #region 事件定义
    private void tsbNewDoc_Click(object sender, EventArgs e)
    {
        this.handler.DoNewDocument();
    }

    private void tsbOpen_Click(object sender, EventArgs e)
    {
        this.handler.DoOpen();
    }

    private void tsbSave_Click(object sender, EventArgs e)
    {
        this.handler.DoSave();
    }
    private void tsbSaveAs_Click(object sender, EventArgs e)
    {
        this.handler.DoSaveas();
    }

    private void Quit_Click(object sender, EventArgs e)
    {
        this.Close();
    }
    
    private void Properties_Click(object sender, EventArgs e)
    {
        this.handler.DoPropertiesWindow();
    }

    private void tsbnLink_Click(object sender, EventArgs e)
    {
        this.handler.DoLink();
    }

    /// <summary>
    /// Passes the state before toggling, then flips it: mnuStaff starts checked, so the first click
    /// calls DoStaff(true) and leaves the item unchecked. The toolbar button and the menu item
    /// share this handler, so both flip the same check mark.
    /// </summary>
    private void tsbnStaff_Click(object sender, EventArgs e)
    {
        this.handler.DoStaff(mnuStaff.Checked);
        this.mnuStaff.Checked = !this.mnuStaff.Checked;
    }
    /// <summary>
    /// Same pass-then-flip toggle as tsbnStaff_Click, tracked on mnuGrid, which also starts
    /// checked.
    /// </summary>
    private void tsbnGrid_Click(object sender, EventArgs e)
    {
        this.handler.DoGrid(mnuGrid.Checked);
        this.mnuGrid.Checked = !this.mnuGrid.Checked;
    }
    private void tsbnPoint_Click(object sender, EventArgs e)
    {
        this.handler.DoPoint();
    }

    private void tsbnExport_Click(object sender, EventArgs e)
    {
        this.handler.ExportXml();
    }
    private void tsbnPublish_Click(object sender, EventArgs e)
    {
        this.handler.DoPublish();
    }
    private void tsbHelp_Click(object sender, EventArgs e)
    {
        Process.Start("http://www.biz-park.com");
    }

    private void mnuStencilWindow_Click(object sender, EventArgs e)
    {
        this.handler.DoStenticWindow();
    }

    private void mnuStencils_Click(object sender, EventArgs e)
    {
        this.handler.SetStencils();
    }

    private void 设置默认值ToolStripMenuItem_Click(object sender, EventArgs e)
    {
        this.handler.ShowVaribaleDlg();
    }

    private void 设置服务器连接ToolStripMenuItem_Click(object sender, EventArgs e)
    {
        this.handler.DoServerset();
    }

    private void MenuAbout_Click(object sender, EventArgs e)
    {
        Process.Start(StringResolver.ResolveString(-730944600));
    }

    /// <summary>
    /// 自定义图框
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void openCustomStencilToolStripMenuItem_Click(object sender, EventArgs e)
    {
        this.handler.OpenCustomStencil();
    }


    private void 读取文件ToolStripMenuItem_Click(object sender, EventArgs e)
    {
        this.handler.DoSerialize();
    }

    private void panZommToolStripMenuItem_Click(object sender, EventArgs e)
    {
        this.handler.DoPanZoom();
    }

    private void sizeAndPositionToolStripMenuItem_Click(object sender, EventArgs e)
    {
        this.handler.DoSizePos();
    }

    private void Forms_Load(object sender, EventArgs e)
    {
        string templateFile = WFConfiguration.Instance.ApplicationPath + StringResolver.ResolveString(-730944763);
        // The second setting goes through int.Parse, which throws if it is not an integer and
        // stops the rest of Load, leaving the handler unassigned.
        WFClient.CreateGlobalApplication(ConfigActor.GetAppSettingValue(StringResolver.ResolveString(-730944747), StringResolver.ResolveString(-730944740)), int.Parse(ConfigActor.GetAppSettingValue(StringResolver.ResolveString(-730944724), StringResolver.ResolveString(-730944711))));
        this.azDraw.Window.Application.StencilPaths = WFConfiguration.Instance.ApplicationPath + StringResolver.ResolveString(-730944702);
        // The template is applied only when the file exists; otherwise the control keeps the state
        // loaded from resources.
        if (File.Exists(templateFile))
        {
            this.azDraw.Src = templateFile;
        }
        // The handler is built only after the control is configured, and stencils are set before
        // any requested file is opened.
        this.handler = new WFDesignHandler(this.azDraw);
        this.handler.SetStencils();
        if (!string.IsNullOrEmpty(this.fileName))
        {
            this.handler.DoOpen(this.fileName);
        }
    }

    private void WFDesigner_DragDrop(object sender, DragEventArgs e)
    {
        // Only the first dropped path is opened. WinForms raises DragDrop only when DragEnter left
        // an effect other than None, so this path has already passed the extension check.
        string path = ((Array)e.Data.GetData(DataFormats.FileDrop)).GetValue(0).ToString();
        this.handler.DoOpen(path);
    }

    private void Forms_FormClosed(object sender, FormClosedEventArgs e)
    {
        string message = StringResolver.ResolveString(-730944685);
        // The form has already closed, so the user can only choose whether to save, not cancel;
        // the handler is released either way.
        if (MessageBox.Show(message, this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
        {
            this.handler.DoSave();
        }
        this.handler.ReleaseVisioVarialbles();
        this.handler = null;
    }

    private void WFDesigner_DragEnter(object sender, DragEventArgs e)
    {
        if (e.Data.GetDataPresent(DataFormats.FileDrop))
        {
            string path = ((Array)e.Data.GetData(DataFormats.FileDrop)).GetValue(0).ToString();

            // The check is case-insensitive through ToLower, so ".XNTF" also qualifies; other
            // files and non-file data get None.
            if (path.ToLower().EndsWith(".xntf"))
            {
                e.Effect = DragDropEffects.Link;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }
        else
            e.Effect = DragDropEffects.None;
    }
    #endregion
}
