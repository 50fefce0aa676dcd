namespace Console
{
    public partial class left
    {
        protected global::System.Web.UI.WebControls.HyperLink hlOrgan1;
        protected global::System.Web.UI.WebControls.HyperLink hlProcess1;
        protected global::System.Web.UI.WebControls.HyperLink hlMywork1;
        protected global::System.Web.UI.WebControls.HyperLink hlOrgan2;
        protected global::System.Web.UI.WebControls.HyperLink hlProcess2;
        protected global::System.Web.UI.WebControls.HyperLink hyMywork2;
    }
}
