/*
 * Draws a pie chart of workflow process instances grouped by state. Page_Load sets the chart title
 * with today's date. The render callback queries all instances and adds one slice per state group.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Drawing;
using ZedGraph;
using ZedGraph.Web;

using GalmeLix.BizPark.Basic;
using WF = GalmeLix.BizPark.Basic.WFClient;


namespace Console.Report
{
    public partial class ProcessReport : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            ProcessGraph.TmpImageDuration = 0;
            ProcessGraph.Title=System.DateTime.Now.ToString("yyyy年MM月dd日")+"流程执行情况";
        }

        protected void ZedGraphWeb1_RenderGraph(ZedGraphWeb webObject, Graphics g, MasterPane pane)
        {
            GraphPane baseGraph = pane[0];
            DataSet ds= WF.GlobalApplication.Query(typeof(WFProcessInstance));
            DataView dvSrc = new DataView();
            dvSrc.Table = ds.Tables[0];
            // One DataView is reused with successive filters: states below 4 count as running, 4
            // as completed and 5 as terminated. Instances with a state above 5 appear in no slice.
            dvSrc.RowFilter = "PROCESSSTATE<4";
            baseGraph.AddPieSlice(dvSrc.Count, Color.Blue,Color.White,45.0f,0,dvSrc.Count.ToString()+"个运行中的流程");
            dvSrc.RowFilter = "PROCESSSTATE=4";
            baseGraph.AddPieSlice(dvSrc.Count, Color.Green, Color.White, 45.0f, 0, dvSrc.Count.ToString() + "个已完成的流程");
            dvSrc.RowFilter = "PROCESSSTATE=5";
            baseGraph.AddPieSlice(dvSrc.Count, Color.Red, Color.White, 45.0f, 0, dvSrc.Count.ToString() + "个终止的流程");

        }

    }
}
