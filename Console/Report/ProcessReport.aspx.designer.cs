namespace Console.Report
{
    public partial class ProcessReport
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::ZedGraph.Web.ZedGraphWeb ProcessGraph;
    }
}
