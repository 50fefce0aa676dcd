/*
 * Lets a user keep a ';'-separated list of XPath expressions on GetXPathAction, and reads those
 * paths out of an InfoPath XML document at run time. In the property grid, XPathGetEditor opens
 * XPathGetForm as a modal dialog on the selected action. The form shows the list one path per grid
 * row and writes the rows back to XPathList on save. Execute resolves the XML and namespace
 * placeholders through ParsePropertyValue and binds the namespace to the prefix "my". It then
 * stores the inner text of each matching node as a process custom attribute named by its XPath
 * string.
 */
using System;
using System.Collections.Generic;
using System.Text;
using GalmeLix.BizPark.Basic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;

namespace GalmeLix.BizPark.InfopathAction
{
    public class XPathGetForm : Form
    {
        /// <summary>
        /// The action that the form edits directly: load reads its XPathList, and save overwrites
        /// it, so no value is handed back to the caller.
        /// </summary>
        GetXPathAction _action;
        private System.ComponentModel.IContainer components = null;
        private DataGridView gvParms;
        private Button bnSave;
        private Button bnClose;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;

        public XPathGetForm(GetXPathAction action)
        {
            InitializeComponent();
            _action = action;
        }
        /// <summary>
        /// 关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// 加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void XPathGetForm_Load(object sender, EventArgs e)
        {
            // Clearing first stops a second load from adding duplicate rows. A null list leaves
            // the grid empty, but an empty string still gives one blank row, because Split returns
            // a single element; "my:a;my:b" gives two rows.
            this.gvParms.Rows.Clear();
            if (_action.XPathList == null)
            { return; }
            string[] values = _action.XPathList.Split(new char[] { ';' });
            for (int i = 0; i < values.Length; i++)
            {
                int index = gvParms.Rows.Add();
                gvParms.Rows[index].SetValues(values[i]);
            }
        }
        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bnSave_Click(object sender, EventArgs e)
        {
            StringBuilder sb= new StringBuilder();
            foreach (DataGridViewRow dr in gvParms.Rows)
            {
                // The grid's trailing new-row placeholder holds no entry, so it is left out of the
                // joined list.
                if (!dr.IsNewRow)
                {
                    sb.Append(dr.Cells[0].Value.ToString());
                    sb.Append(";");
                }
            }
            // Trim removes separators at both ends, such as the one added after the last row: rows
            // "", "my:a" give ";my:a;" and are saved as "my:a".
            _action.XPathList = sb.ToString().Trim(new char[] { ';' });
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            this.gvParms = new DataGridView();
            this.bnSave = new Button();
            this.bnClose = new Button();
            this.dataGridViewTextBoxColumn2 = new DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.gvParms)).BeginInit();
            this.SuspendLayout();
            // 
            // gvParms
            // 
            this.gvParms.AllowUserToDeleteRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.Lavender;
            this.gvParms.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.gvParms.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.gvParms.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            this.gvParms.BackgroundColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.gvParms.BorderStyle = BorderStyle.Fixed3D;
            this.gvParms.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.gvParms.Columns.AddRange(new DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn2});
            this.gvParms.Dock = DockStyle.Top;
            this.gvParms.EnableHeadersVisualStyles = false;
            this.gvParms.Location = new System.Drawing.Point(0, 0);
            this.gvParms.MultiSelect = false;
            this.gvParms.Name = "gvParms";
            this.gvParms.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            this.gvParms.RowHeadersWidth = 20;
            this.gvParms.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.gvParms.RowTemplate.Height = 23;
            this.gvParms.Size = new System.Drawing.Size(434, 232);
            this.gvParms.TabIndex = 16;
            // 
            // bnSave
            // 
            this.bnSave.Location = new System.Drawing.Point(231, 244);
            this.bnSave.Name = "bnSave";
            this.bnSave.Size = new System.Drawing.Size(75, 23);
            this.bnSave.TabIndex = 17;
            this.bnSave.Text = "保存";
            this.bnSave.UseVisualStyleBackColor = true;
            this.bnSave.Click += new EventHandler(this.bnSave_Click);
            // 
            // bnClose
            // 
            this.bnClose.Location = new System.Drawing.Point(333, 244);
            this.bnClose.Name = "bnClose";
            this.bnClose.Size = new System.Drawing.Size(75, 23);
            this.bnClose.TabIndex = 18;
            this.bnClose.Text = "关闭";
            this.bnClose.UseVisualStyleBackColor = true;
            this.bnClose.Click += new EventHandler(this.bnClose_Click);
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.FillWeight = 50.76142F;
            this.dataGridViewTextBoxColumn2.HeaderText = "路径";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            // 
            // XPathGetForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(434, 279);
            this.Controls.Add(this.bnClose);
            this.Controls.Add(this.bnSave);
            this.Controls.Add(this.gvParms);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "XPathGetForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "XPath列表";
            this.Load += new EventHandler(this.XPathGetForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.gvParms)).EndInit();
            this.ResumeLayout(false);
        }

    }
    internal class XPathGetEditor : UITypeEditor
    {
        /// <summary>
        /// Override the editing style and return Modal since we are using a dialog
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Modal makes the property grid show a "..." button that calls EditValue.
            return UITypeEditorEditStyle.Modal;
        }


        /// <summary>
        /// Launched when user selects "..." in the property grid
        /// </summary>
        /// <param name="context"></param>
        /// <param name="provider"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public override object EditValue(ITypeDescriptorContext context,
            IServiceProvider provider,
            object value)
        {
            IWindowsFormsEditorService editorService = provider.GetService(typeof(IWindowsFormsEditorService))
                as IWindowsFormsEditorService;
            if (editorService != null)
            {
                if (context != null && context.Instance != null)
                {

                    // The dialog writes XPathList on the selected instance itself, so the change
                    // takes effect without using the returned value.
                    using (XPathGetForm form = new XPathGetForm(context.Instance as GetXPathAction))
                    {

                        form.ShowDialog();

                    }
                }

            }
            // The base implementation returns the incoming value unchanged, so the grid's own
            // value stays as it was.
            return base.EditValue(context, provider, value);
        }
    }
    [Serializable]
    [DisplayName("导入XPath的值")]
    public class GetXPathAction : IWFAction
    {
        /// <summary>
        /// The defaults are placeholders that ParsePropertyValue resolves against the current event
        /// at run time.
        /// </summary>
        private string _xns = "${xns}";
        private string _InfoPathXml = "${infopathxml}";


        [Category("基本")]
        [Editor(typeof(XPathGetEditor), typeof(UITypeEditor))]
        [DisplayName("XPath路径列表")]
        [Description("预导入的XPath的路径列表")]
        [ReadOnly(true)]
        public string XPathList { get; set; }


        [DisplayName("名空间")]
        [Category("基本")]
        [Description("名空间")]
        public string XMLNameSpace
        {
            get { return _xns; }
            set { _xns = value; }
        }


        [Category("基本")]
        [Description("Infopath数据集")]
        [DisplayName("数据集")]
        public string InfoPathXml
        {
            get { return _InfoPathXml; }
            set { _InfoPathXml = value; }
        }


        public void Execute(IWFContext Context)
        {
            // If the data-set placeholder resolves to null, a message is logged and no attributes
            // are set.
            object oinput = Context.Application.ParsePropertyValue(Context.Event, InfoPathXml);
            if (oinput == null)
            {
                Logger.Write("Infopath数据集不存在");
                return;
            }
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            doc.LoadXml(oinput.ToString());

            oinput = Context.Application.ParsePropertyValue(Context.Event, XMLNameSpace);
            if (oinput == null)
            {
                // This fallback namespace URI is used only when the namespace placeholder resolves
                // to null.
                oinput = "http://schemas.microsoft.com/office/infopath/2003/myXSD/2005-10-21T21:12:27";
            }
            System.Xml.XmlNamespaceManager xmlNamespaceManager = new System.Xml.XmlNamespaceManager(doc.NameTable);
            // Paths in the list must use the prefix "my" for elements in this namespace, for
            // example "/my:myFields/my:Name".
            xmlNamespaceManager.AddNamespace("my",oinput.ToString());

            string[] xpaths = XPathList.Split(new char[] { ';' });
            System.Xml.XmlNode node;
            foreach (string xpath in xpaths)
            {
                // Only the first match counts, and paths with no match are skipped silently. The
                // XPath text becomes the attribute key, so the value from "my:a" is stored under
                // "my:a".
                node = doc.SelectSingleNode(xpath, xmlNamespaceManager);
                if (node != null)
                {
                    Context.Application.SetCustomAttribute(Context.Process.ID, xpath, node.InnerText);
                }
            }
        }
    }
}
