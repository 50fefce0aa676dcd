/*
 * A dialog that lets the user pick a DLL, lists the classes in it that implement IWFAction, and
 * adds a named action entry to the caller's dictionary. Opening the dialog points the file browser
 * at the Lib folder. The "..." button loads the chosen assembly, remembers its full name and fills
 * the class list. The OK button checks the inputs, builds a WFActionContainer from that state,
 * adds it under the action name and copies the DLL into Lib if it is not already there. Browsing
 * must therefore come before OK.
 */
namespace GalmeLix.BizPark.WFDesigner
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Reflection;
    using System.Windows.Forms;
    using GalmeLix.BizPark.Basic;

    /// <summary>
    /// 程序集对话框
    /// </summary>
    public class AssemblyDlg : Form
    {
        /// <summary>
        /// The caller's action table, keyed by action name. It is held by reference, so an entry
        /// added in button2_Click is seen by the caller with no return value.
        /// </summary>
        private IDictionary m_Actions;
        /// <summary>
        /// Set only in button1_Click together with tbFile. Because tbFile is read-only, a non-empty
        /// file box in button2_Click means this has already been filled.
        /// </summary>
        private string m_FullName;
        /// <summary>
        /// Target folder for copied assemblies: the application path with "Lib\" appended, so that
        /// path is expected to end in a separator.
        /// </summary>
        private string strSetupPath = (WFConfiguration.Instance.ApplicationPath + @"Lib\");
        private IContainer components;
        private Label label1;
        private TextBox tbName;
        private Label label2;
        private Label label3;
        private Button button2;
        private Button button3;
        private TextBox tbFile;
        private ComboBox cbClass;
        private OpenFileDialog ofdFile;

        /// <summary>
        /// 构造函数
        /// </summary>
        public AssemblyDlg(IDictionary Actions)
        {
            this.InitializeComponent();
            this.m_Actions = Actions;
        }

        private void AssemblyDlg_Load(object sender, EventArgs e)
        {
            // Starting in the Lib folder means a file picked from there matches strSetupPath in
            // button2_Click, so the copy is skipped.
            this.ofdFile.InitialDirectory = this.strSetupPath;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            if (this.ofdFile.ShowDialog() == DialogResult.OK)
            {
                Assembly assembly = AssemblyWatcher.Instance.LoadAssembly(this.ofdFile.FileName);
                this.tbFile.Text = this.ofdFile.FileName;
                // The full name is kept so the registered action records which assembly the class
                // came from.
                this.m_FullName = assembly.FullName;
                IDictionary dictionary = new Hashtable();
                foreach (Type type in assembly.GetTypes())
                {
                    // Only types implementing IWFAction are offered; the key is the type's full
                    // name and the shown text is its DisplayName, or the full name when that is
                    // missing or empty.
                    if (type.GetInterface(typeof(IWFAction).FullName) != null)
                    {
                        string displayName = null;
                        // Passing false ignores inherited attributes, so a DisplayName declared
                        // only on a base class is not used and the full name is shown instead.
                        object[] customAttributes = type.GetCustomAttributes(false);
                        foreach (object attribute in customAttributes)
                        {
                            if (attribute is DisplayNameAttribute)
                            {
                                displayName = (attribute as DisplayNameAttribute).DisplayName;
                                // The first DisplayNameAttribute found is used and any later ones
                                // are ignored.
                                break;
                            }
                        }
                        if (string.IsNullOrEmpty(displayName))
                        {
                            dictionary[type.FullName] = type.FullName;
                        }
                        else
                        {
                            dictionary[type.FullName] = displayName;
                        }
                    }
                }
                this.cbClass.DataSource = ConvertActor.FromHashTable(dictionary);
                // Each item shows its Value, the display text, and yields its Key, the type's full
                // name, as SelectedValue, which button2_Click stores as ClassName.
                this.cbClass.DisplayMember = "Value";
                this.cbClass.ValueMember = "Key";
            }
        }

        /// <summary>
        /// Does nothing unless a name, a file and a class are all given.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            // Only empty text is rejected, so a name made only of spaces passes this check.
            if (((this.tbName.Text != string.Empty) && (this.tbFile.Text != string.Empty)) && (this.cbClass.Text != string.Empty))
            {
                WFActionContainer action = new WFActionContainer();
                action.Name = this.tbName.Text;
                // If the path has no backslash, LastIndexOf returns -1, so Substring(0) keeps the
                // whole text as the assembly name.
                string filePath = this.tbFile.Text;
                // Only the file name is stored, e.g. "C:\x\A.dll" gives "A.dll", so the assembly
                // is later expected under the Lib folder.
                action.AssemblyName = filePath.Substring(filePath.LastIndexOf('\\') + 1);
                action.AssemblyFullName = this.m_FullName;
                // SelectedValue is the bound Key, so ClassName holds a full type name such as
                // "Ns.MyAction" rather than its display text.
                action.ClassName = this.cbClass.SelectedValue.ToString();
                // Action names must be unique; a duplicate shows a warning and the dialog stays
                // open.
                if (!this.m_Actions.Contains(action.Name))
                {
                    // The action is registered before the copy, so it stays registered even if the
                    // copy fails or the user declines overwriting.
                    this.m_Actions[action.Name] = action;
                    // Skips copying when the chosen file already is the one in the Lib folder,
                    // comparing paths case-insensitively.
                    if (string.Compare(this.strSetupPath + action.AssemblyName, filePath, true) != 0)
                    {
                        // Only the file copy is guarded here; a failure does not undo the
                        // registration above.
                        try
                        {
                            if (File.Exists(this.strSetupPath + action.AssemblyName))
                            {
                                // If the user answers No, the file already in Lib is kept
                                // unchanged while the action still records the chosen assembly's
                                // full name.
                                if (MessageBox.Show(string.Format("程序集{0}已经存在,是否覆盖?", action.AssemblyName), "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                                {
                                    File.Copy(filePath, this.strSetupPath + action.AssemblyName, true);
                                }
                            }
                            else
                            {
                                File.Copy(filePath, this.strSetupPath + action.AssemblyName, true);
                            }
                        }
                        catch (Exception exception)
                        {
                            // The failure is only reported, and the dialog still closes with OK
                            // below.
                            ExceptionDialog.Show("复制程序集失败", exception.Message);
                        }
                    }
                    // The copied, skipped, declined and failed copy paths all reach this point, so
                    // OK means only that the action was added.
                    base.DialogResult = DialogResult.OK;
                    base.Close();
                }
                else
                {
                    // Nothing is added for a duplicate, so the user can change the name and press
                    // OK again.
                    MessageBox.Show("已经存在同名的动作程序", "警告", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }

        private void button3_Click(object sender, EventArgs e)
        {
            // Cancel leaves DialogResult as None rather than Cancel, so callers should test for
            // OK.
            base.DialogResult = DialogResult.None;
            base.Close();
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The "..." browse button is a local variable, not a field, so it is reached only through
        /// Controls and its Click handler, button1_Click.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.tbName = new TextBox();
            this.label2 = new Label();
            this.label3 = new Label();
            this.button2 = new Button();
            this.button3 = new Button();
            this.tbFile = new TextBox();
            this.cbClass = new ComboBox();
            this.ofdFile = new OpenFileDialog();
            Button button = new Button();
            base.SuspendLayout();
            button.Location = new Point(0x15b, 0x28);
            button.Name = "button1";
            button.Size = new Size(0x20, 0x17);
            button.TabIndex = 8;
            button.Text = "...";
            button.UseVisualStyleBackColor = true;
            button.Click += new EventHandler(this.button1_Click);
            this.label1.Location = new Point(0x24, 0x10);
            this.label1.Name = "label1";
            this.label1.Size = new Size(90, 0x12);
            this.label1.TabIndex = 0;
            this.label1.Text = "动作程序名:";
            this.tbName.Location = new Point(0x67, 0x0b);
            this.tbName.Name = "tbName";
            this.tbName.Size = new Size(0x114, 0x15);
            this.tbName.TabIndex = 1;
            this.label2.Location = new Point(0x12, 0x2e);
            this.label2.Name = "label2";
            this.label2.Size = new Size(0x65, 0x12);
            this.label2.TabIndex = 2;
            this.label2.Text = "动作程序集:";
            this.label3.Location = new Point(0x25, 0x4d);
            this.label3.Name = "label3";
            this.label3.Size = new Size(0x4f, 0x12);
            this.label3.TabIndex = 3;
            this.label3.Text = "活动类型:";
            this.button2.Location = new Point(0x5d, 0x74);
            this.button2.Name = "button2";
            this.button2.Size = new Size(0x4b, 0x17);
            this.button2.TabIndex = 4;
            this.button2.Text = "确定";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new EventHandler(this.button2_Click);
            this.button3.Location = new Point(0xe7, 0x74);
            this.button3.Name = "button3";
            this.button3.Size = new Size(0x4b, 0x17);
            this.button3.TabIndex = 5;
            this.button3.Text = "取消";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new EventHandler(this.button3_Click);
            this.tbFile.Location = new Point(0x67, 0x29);
            this.tbFile.Name = "tbFile";
            this.tbFile.ReadOnly = true;
            this.tbFile.Size = new Size(0xf4, 0x15);
            this.tbFile.TabIndex = 6;
            this.cbClass.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbClass.FormattingEnabled = true;
            this.cbClass.Location = new Point(0x67, 0x4a);
            this.cbClass.Name = "cbClass";
            this.cbClass.Size = new Size(0x114, 20);
            this.cbClass.TabIndex = 7;
            this.ofdFile.Filter = "动态链接库(*.dll)|*.dll";
            this.ofdFile.Title = "请选择动作程序集";
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(0x187, 0x9c);
            base.Controls.Add(button);
            base.Controls.Add(this.cbClass);
            base.Controls.Add(this.tbFile);
            base.Controls.Add(this.button3);
            base.Controls.Add(this.button2);
            base.Controls.Add(this.label3);
            base.Controls.Add(this.label2);
            base.Controls.Add(this.tbName);
            base.Controls.Add(this.label1);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "AssemblyDlg";
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "配置程序集";
            base.Load += new EventHandler(this.AssemblyDlg_Load);
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
