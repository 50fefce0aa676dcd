/*
 * Property-grid editors that open modal dialogs over the designer's process, activity and
 * connector objects. ModalEditor passes the edited object and the property name to the subclass's
 * Edit and returns the grid value untouched, so each editor changes the object directly.
 * OfficetimeEditor, PropertyEditor and ConditionEditor copy the object's data into a DataTable and
 * show it with EditTable. On 确定 they write the table back into the object; on 取消 the object is
 * left as it was. ActionsEditor and PrincipalEditor hand the work to AssemblyDlg and GuidDlg
 * instead.
 */
namespace GalmeLix.BizPark.WFDesigner
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing.Design;
    using System.Windows.Forms;
    using GalmeLix.BizPark.Basic;

    /// <summary>
    /// The grid shows a summary string; each editor edits the object behind it and hands the
    /// summary back unchanged, the grid then reads it anew.
    /// </summary>
    public abstract class ModalEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // context and its PropertyDescriptor must be non-null; Instance is the object selected
            // in the grid.
            this.Edit(context.Instance, context.PropertyDescriptor.Name);
            return value;
        }

        protected abstract void Edit(object instance, string propertyName);

        /// <summary>
        /// Shows the rows of table in a grid with 确定/取消; true when 确定 was pressed.
        /// </summary>
        protected static bool EditTable(string title, DataTable table, params DataGridViewColumn[] columns)
        {
            Form form = new Form();
            DataGridView grid = new DataGridView();
            Button btnOK = new Button();
            Button btnCancel = new Button();
            grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            grid.Dock = DockStyle.Top;
            grid.Size = new System.Drawing.Size(480, 220);
            // With no columns passed, the grid makes one per table column; passed columns bind
            // through their DataPropertyName.
            grid.AutoGenerateColumns = columns.Length == 0;
            grid.Columns.AddRange(columns);
            grid.DataSource = table;
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new System.Drawing.Point(312, 230);
            btnOK.Text = "确定";
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(393, 230);
            btnCancel.Text = "取消";
            form.Controls.AddRange(new Control[] { grid, btnOK, btnCancel });
            form.ClientSize = new System.Drawing.Size(480, 262);
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.MaximizeBox = false;
            form.MinimizeBox = false;
            form.ShowInTaskbar = false;
            form.StartPosition = FormStartPosition.CenterScreen;
            form.Text = title;
            bool ok = form.ShowDialog() == DialogResult.OK;
            // Commits a cell still in edit mode to the grid and then to its DataRow, so a value
            // typed but not yet left is kept.
            grid.EndEdit();
            grid.BindingContext[table].EndCurrentEdit();
            form.Dispose();
            return ok;
        }
    }

    /// <summary>
    /// 工作时间: start and end of the working day and the working days of the week
    /// </summary>
    public class OfficetimeEditor : ModalEditor
    {
        protected override void Edit(object instance, string propertyName)
        {
            // The OfficeTime object is changed in place; nothing is assigned back to the process.
            WFOfficeTime time = ((IWFProcessDefinition)instance).OfficeTime;
            DataTable table = new DataTable();
            table.Columns.Add("开始时间");
            table.Columns.Add("结束时间");
            foreach (char day in "日一二三四五六")
                table.Columns.Add(day.ToString(), typeof(bool));
            // Start and end times fill the first two columns; the seven bool day columns follow.
            DataRow row = table.Rows.Add(time.StartTime, time.EndTime);
            // WeekDay is keyed by day number, 0 being Sunday.
            for (int i = 0; i < 7; i++)
                row[2 + i] = time.WeekDay[i];
            if (!EditTable("工作时间", table))
                return;
            time.StartTime = row[0].ToString();
            time.EndTime = row[1].ToString();
            // Column 2+i maps back to WeekDay[i]; for example, column 3, 一, is WeekDay[1].
            for (int i = 0; i < 7; i++)
                time.WeekDay[i] = (bool)row[2 + i];
        }
    }

    /// <summary>
    /// 自定义属性: the process's Attributes or an activity's Fields, name and value
    /// </summary>
    public class PropertyEditor : ModalEditor
    {
        protected override void Edit(object instance, string propertyName)
        {
            // Any instance that is not a process definition is cast as an activity definition.
            IDictionary fields = instance is IWFProcessDefinition
                ? ((IWFProcessDefinition)instance).Attributes
                : ((IWFActivityDefinition)instance).Fields;
            DataTable table = new DataTable();
            table.Columns.Add("名称");
            table.Columns.Add("值");
            foreach (DictionaryEntry entry in fields)
                table.Rows.Add(entry.Key, entry.Value);
            if (!EditTable("属性", table))
                return;
            // The dictionary is rebuilt from the table, so rows deleted in the grid drop out of
            // it.
            fields.Clear();
            foreach (DataRow row in table.Rows)
            {
                // Rows with an empty name are skipped. A repeated name keeps the value of its last
                // row, and every value is stored as a string.
                if (row.RowState != DataRowState.Deleted && row[0].ToString() != string.Empty)
                    fields[row[0].ToString()] = row[1].ToString();
            }
        }
    }

    /// <summary>
    /// 动作: an event property OnXxx edits the XxxActions list through AssemblyDlg
    /// </summary>
    public class ActionsEditor : ModalEditor
    {
        protected override void Edit(object instance, string propertyName)
        {
            // For the property OnStart, the first two characters are cut and Actions is appended,
            // which reads StartActions. AssemblyDlg edits that dictionary in place, whatever the
            // dialog result.
            IDictionary actions = (IDictionary)instance.GetType().GetProperty(propertyName.Substring(2) + "Actions").GetValue(instance, null);
            AssemblyDlg dlg = new AssemblyDlg(actions);
            dlg.ShowDialog();
            dlg.Dispose();
        }
    }

    /// <summary>
    /// 条件: the filters of a condition connector's warder
    /// </summary>
    public class ConditionEditor : ModalEditor
    {
        protected override void Edit(object instance, string propertyName)
        {
            // The cast means this editor only works on a ConditionConnectorActivity.
            WFWarder warder = ((ConditionConnectorActivity)instance).Warder;
            DataTable table = new DataTable();
            table.Columns.Add("PropertyType");
            table.Columns.Add("Property");
            table.Columns.Add("Operator");
            table.Columns.Add("Value");
            foreach (WFFilter filter in warder.Filter)
                table.Rows.Add(filter.PropertyType, filter.Property, filter.Operator, filter.Value);
            DataGridViewComboBoxColumn type = new DataGridViewComboBoxColumn();
            // The type column offers the operator categories.
            type.Items.AddRange(WFOperator.GetCategories());
            DataGridViewComboBoxColumn oper = new DataGridViewComboBoxColumn();
            // The operator column lists each description of every category once, since the cell is
            // not narrowed by the row's type.
            foreach (string category in WFOperator.GetCategories())
            {
                foreach (string description in WFOperator.GetDescriptions(category))
                {
                    if (!oper.Items.Contains(description))
                        oper.Items.Add(description);
                }
            }
            DataGridViewColumn[] columns = { type, new DataGridViewTextBoxColumn(), oper, new DataGridViewTextBoxColumn() };
            string[] headers = { "类型", "属性", "操作", "值" };
            for (int i = 0; i < columns.Length; i++)
            {
                // Each grid column binds to the table column at the same index (PropertyType,
                // Property, Operator, Value) and gets the header at that index.
                columns[i].DataPropertyName = table.Columns[i].ColumnName;
                columns[i].HeaderText = headers[i];
            }
            if (!EditTable("条件", table, columns))
                return;
            // Filters are rebuilt from every row not deleted, empty rows included.
            warder.Filter.Clear();
            foreach (DataRow row in table.Rows)
            {
                if (row.RowState == DataRowState.Deleted)
                    continue;
                WFFilter filter = new WFFilter();
                filter.PropertyType = row[0].ToString();
                filter.Property = row[1].ToString();
                filter.Operator = row[2].ToString();
                filter.Value = row[3].ToString();
                warder.Filter.Add(filter);
            }
        }
    }

    /// <summary>
    /// 参与者: GuidDlg picks one participant, which is added to the task as a definition of its own
    /// </summary>
    public class PrincipalEditor : ModalEditor
    {
        protected override void Edit(object instance, string propertyName)
        {
            // A blank item, with the string False as its third argument, is handed to GuidDlg,
            // which writes the choice into it.
            WFParticipantdefItem item = new WFParticipantdefItem(string.Empty, string.Empty, false.ToString());
            GuidDlg dlg = new GuidDlg(item);
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // Each pick is wrapped in its own definition holding one item, so picking twice
                // adds two definitions.
                WFParticipantDefinition definition = new WFParticipantDefinition();
                definition.Participants.Add(item);
                ((IWFTaskable)instance).Participant.Add(definition);
            }
            dlg.Dispose();
        }
    }
}
