/*
 * Lets a property grid edit a DBCommand's SQL text and parameter list in a modal dialog.
 * GetEditStyle makes the grid show a button for the property. When that button is pressed,
 * EditValue opens CommandSQLForm on the DBCommand that owns the property. The form writes its
 * changes straight into that object, so the value passed back is the one the grid supplied.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;

namespace GalmeLix.BizPark.DBAction
{
    /// <summary>
    /// 数据库执行脚本编辑器
    /// </summary>
    public class CommandEditor : UITypeEditor
    {
        /// <summary>
        /// CommandEditor
        /// </summary>
        public CommandEditor()
        {
        }

        /// <summary>
        /// 获取编辑器样式
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        /// <summary>
        /// 编辑值
        /// </summary>
        /// <param name="context"></param>
        /// <param name="provider"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public override object EditValue(ITypeDescriptorContext context, System.IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService svc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

            // The dialog opens only when the grid supplies an editor service and a context with an
            // owning instance; otherwise nothing is shown.
            if (svc != null && context != null && context.Instance != null)
            {
                DBCommand db = context.Instance as DBCommand;
                CommandSQLForm frm = new CommandSQLForm(db);
                frm.ShowDialog();
            }

            return base.EditValue(context, provider, value);
        }
    }
}
