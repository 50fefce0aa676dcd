namespace Console.Organization
{
    public partial class Power
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::MagicAjax.UI.Controls.AjaxPanel AjaxPanel1;
        protected global::System.Web.UI.WebControls.CheckBox cbOrganization;
        protected global::System.Web.UI.WebControls.CheckBox cbProcess;
        protected global::System.Web.UI.WebControls.CheckBoxList cbUserPower;
        protected global::System.Web.UI.WebControls.CheckBoxList cbProcessPower;
        protected global::System.Web.UI.WebControls.ImageButton bnSave;
        protected global::System.Web.UI.WebControls.ImageButton bnClose;
        protected global::System.Web.UI.WebControls.Label lbMes;
    }
}
