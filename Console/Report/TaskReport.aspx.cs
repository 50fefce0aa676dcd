/*
 * Draws a pie chart of task counts by state, titled with today's date. The render handler loads
 * every task, then reuses one DataView with three successive row filters and reads dv.Count after
 * each one to size a slice. TASKSTATES 0 or 1 makes the pending slice, 2 the completed slice and 3
 * the terminated slice.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using GalmeLix.BizPark.Basic;

namespace Console.Report
{
    public class TaskReport : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected ZedGraph.Web.ZedGraphWeb TaskGraph;

        protected void Page_Load(object sender, EventArgs e)
        {
            TaskGraph.TmpImageDuration = 0;            
            TaskGraph.Title = DateTime.Now.ToString("yyyy年MM月dd日") + "任务执行情况";
        }

        protected void ZedGraphWeb1_RenderGraph(ZedGraph.Web.ZedGraphWeb webObject, System.Drawing.Graphics g, ZedGraph.MasterPane pane)
        {

            ZedGraph.GraphPane Pane = pane[0];

            DataSet ds = WFClient.GlobalApplication.Query(typeof(WFTask));
            DataView dv = new DataView();
            dv.Table = ds.Tables[0];
            // dv.Count reflects the current RowFilter, so each slice must be added before the
            // filter changes. For example, 4 tasks in state 0 or 1 give a blue slice of value 4
            // whose label starts with 4. Tasks with any other TASKSTATES value fall in no slice.
            dv.RowFilter = "TASKSTATES = 0 or TASKSTATES=1";
            Pane.AddPieSlice(dv.Count, System.Drawing.Color.Blue, System.Drawing.Color.White, 45f, 0.0, dv.Count.ToString() + "个待办的任务");
            dv.RowFilter = "TASKSTATES=2";
            Pane.AddPieSlice(dv.Count, System.Drawing.Color.Green, System.Drawing.Color.White, 45f, 0.0, dv.Count.ToString() + "个已完成的任务");
            dv.RowFilter = "TASKSTATES=3";
            Pane.AddPieSlice(dv.Count, System.Drawing.Color.Red, System.Drawing.Color.White, 45f, 0.0, dv.Count.ToString() + "个终止的任务");
        }
    }
}
