public partial class Util_ProcessGraphic
{
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
