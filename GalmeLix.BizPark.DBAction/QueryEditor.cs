/*
 * Property-grid editor for DBQuery.SQL that shows a modal button and opens QuerySQLForm on the
 * owning DBQuery. The form updates SQL, Parms and Maps on that object directly, so EditValue hands
 * back the value it was given through the base implementation.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;

namespace GalmeLix.BizPark.DBAction
{
    /// <summary>
    /// QueryEditor
    /// </summary>
    public class QueryEditor : UITypeEditor
    {
        /// <summary>
        /// QueryEditor
        /// </summary>
        public QueryEditor()
        {
        }

        /// <summary>
        /// 编辑器样式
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

            // Nothing opens unless an editor service and an owning instance are both available.
            if (svc != null && context != null && context.Instance != null)
            {
                DBQuery db = context.Instance as DBQuery;
                QuerySQLForm frm = new QuerySQLForm(db);
                frm.ShowDialog();
            }

            return base.EditValue(context, provider, value);
        }
    }
}
