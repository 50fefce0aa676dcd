namespace Console
{
    public partial class top
    {
        protected global::System.Web.UI.WebControls.Label lbUser;
        protected global::System.Web.UI.WebControls.Label lbDate;
    }
}
