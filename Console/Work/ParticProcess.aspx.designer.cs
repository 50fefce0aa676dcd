namespace Console.Work
{
    public partial class ParticProcess
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::MagicAjax.UI.Controls.AjaxPanel AjaxPanel1;
        protected global::System.Web.UI.WebControls.LinkButton bnAll;
        protected global::System.Web.UI.WebControls.LinkButton bnQuery;
        protected global::System.Web.UI.WebControls.GridView gvList;
        protected global::System.Web.UI.WebControls.Label lbrecord;
        protected global::System.Web.UI.WebControls.Label lbcurpage;
        protected global::System.Web.UI.WebControls.Label lballpage;
        protected global::System.Web.UI.WebControls.Label lbpagerecord;
        protected global::System.Web.UI.WebControls.ImageButton bnFirst;
        protected global::System.Web.UI.WebControls.ImageButton bnProv;
        protected global::System.Web.UI.WebControls.ImageButton bnNext;
        protected global::System.Web.UI.WebControls.ImageButton bnEnd;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtPage;
        protected global::System.Web.UI.WebControls.ImageButton bngo;
        protected global::System.Web.UI.WebControls.Panel pnView;
        protected global::System.Web.UI.WebControls.TextBox txtName;
        protected global::System.Web.UI.WebControls.TextBox txtProcessdef;
        protected global::System.Web.UI.WebControls.DropDownList ddlState;
        protected global::System.Web.UI.WebControls.Label lbMessage;
        protected global::System.Web.UI.WebControls.ImageButton bnFind;
        protected global::System.Web.UI.WebControls.ImageButton bnClose;
    }
}
