namespace Console.Task
{
    public partial class TaskForm
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Label lbTitle;
        protected global::System.Web.UI.WebControls.Label lbDate;
        protected global::System.Web.UI.WebControls.Label lbName;
        protected global::System.Web.UI.WebControls.Label lbDepartment;
        protected global::System.Web.UI.WebControls.Label lbPhone;
        protected global::System.Web.UI.WebControls.Label lbMail;
        protected global::System.Web.UI.WebControls.Label xDocView;
        protected global::System.Web.UI.WebControls.Button bnStart;
        protected global::System.Web.UI.WebControls.Button bnSumit;
        protected global::System.Web.UI.WebControls.Button bnSave;
        protected global::System.Web.UI.WebControls.Button bnBack;
        protected global::System.Web.UI.WebControls.Label lbMessage;
    }
}
