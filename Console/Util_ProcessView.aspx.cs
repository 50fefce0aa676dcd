/*
 * Shows a process diagram and, for a process instance, overlays a state icon on each activity and
 * writes an image map whose areas show activity details. The diagram is served by
 * ProcessGraphic.aspx, given either the instance id (piid) or the definition id (pid). Only the
 * piid case adds the overlay. SetStateImage decodes the diagram bytes to learn their pixel size
 * and asks the graphic for activity coordinates at that size. For each activity that has a state,
 * it places an absolutely positioned icon and appends an area tag built by AddMap from the
 * activity instance and the instance's tasks.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using GalmeLix.BizPark;
using GalmeLix.BizPark.Basic;
using System.IO;
using System.Drawing;
using System.Text;
using System.Collections.Generic;

public class Util_ProcessView : System.Web.UI.Page
{
    protected HtmlForm form1;
    protected Label lbName;
    protected System.Web.UI.WebControls.Image ProcessGraphic;
    protected System.Web.UI.WebControls.PlaceHolder PlaceHolder;
    protected Literal ActivityStatePlace;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!this.Page.IsPostBack)
        {
            lbName.Text = HttpUtility.HtmlEncode(Request.QueryString["name"]);
            DrawGraphic();
        }
    }

    /// <summary>
    /// 绘制不同状态的活动节点图片与活动节点的提示说明
    /// </summary>
    private void DrawGraphic()
    {
        // When piid is present it is used, and pid is ignored.
        if (Request.QueryString["piid"] != null)
        {
            ProcessGraphic.ImageUrl = "ProcessGraphic.aspx?piid=" + Request.QueryString["piid"];
            SetStateImage();
        }
        else
        {
            ProcessGraphic.ImageUrl = "ProcessGraphic.aspx?pid=" + Request.QueryString["pid"];
            
        }
    }

    protected void SetStateImage()
    {
        // Cleared first so that icons are not duplicated if this runs again.
        this.PlaceHolder.Controls.Clear();
        IDictionary activityStates = WFClient.GlobalApplication.GetActivityStates(Request.QueryString["piid"]);
        WFGraphic img = WFClient.GlobalApplication.GetProcessGraphic(Request.QueryString["piid"]);
        // The image is decoded only to get its width and height, so that Calculate returns
        // coordinates matching the drawn picture.
        MemoryStream ms = new MemoryStream(img.Image);
        System.Drawing.Image shpImg = System.Drawing.Image.FromStream(ms);
        int shpWidth = shpImg.Width;
        int shpHeight = shpImg.Height;
        IList activityInstances = WFClient.GlobalApplication.GetAllActivityInst(this.Request.QueryString["piid"], true);
        IDictionary<string, WFActivityInstance> actDict = new Dictionary<string, WFActivityInstance>();
        // Instances are keyed by activity name. A later instance with the same name replaces an
        // earlier one, so the last one in the list is kept.
        foreach (WFActivityInstance ai in activityInstances)
        {
            actDict[ai.Name] = ai;
        }
        WFTask tsk = new WFTask();
        tsk.ProcInstID = Request.QueryString["piid"];
        // Fetches this instance's task rows by querying on ProcInstID. AddMap filters these rows
        // per activity.
        DataSet tasks = WFClient.GlobalApplication.Query(tsk, "ProcInstID");
        Coordinate[] cds = img.Calculate(shpWidth, shpHeight);

        string map = string.Empty;
        foreach (Coordinate cd in cds)
        {
            object objState = activityStates[cd.Name];
            // An activity with no state entry gets neither an icon nor a map area.
            if (objState == null)
            {
                continue;
            }
            HtmlImage htmlImg = new HtmlImage();
            // The icon file is named after the state's string form, and the control ID combines
            // the activity name with that state.
            htmlImg.Src = "Images/" + objState.ToString() + ".gif";
            htmlImg.ID = cd.Name + "_" + objState;
            htmlImg.Style["z-index"]="200";
            // The icon sits 8 pixels left of the activity's right edge, level with its top. For
            // example, Right 150 and Top 40 give left 142px and top 40px.
            htmlImg.Style["left"] = string.Format("{0}px", (cd.Right  ) - 8);
            htmlImg.Style["top"] = string.Format("{0}px", cd.Top);
            htmlImg.Style["position"] = "absolute";
            htmlImg.Style["display"] = "";
            PlaceHolder.Controls.Add(htmlImg);
            // The area tags accumulate in one string that is written into the literal once the
            // loop ends.
            map += this.AddMap(cd, actDict[cd.Name], tasks);
        }
        ActivityStatePlace.Text = map;
    }

    /// <summary>
    /// Builds one area tag using the activity's left, top, right and bottom coordinates. The token
    /// is compared case-insensitively. A task activity gets a tooltip with one block per task row:
    /// participant, state, start and due dates, the principal when the state is "2", and the
    /// completion date when the state is "2" or "3". Clicking the area alerts the same text. Any
    /// other activity gets only its display name as the tooltip.
    /// </summary>
    private string AddMap(Coordinate shp, WFActivityInstance act, DataSet tasks)
    {
        string singleArea = "alert('{0}')";
        string fm = "{0},{1},{2},{3}";
        string cordStr = string.Format(fm, shp.Left,shp.Top, shp.Right, shp.Bottom);
        string title = act.DisplayName;
        if (act.Token.ToLower() == "task")
        {
            DataView dv = new DataView();
            dv.Table = tasks.Tables[0];
            dv.RowFilter = string.Format("ActivityID='{0}'",act.ID ); 
            StringBuilder sb = new StringBuilder();
            foreach (DataRowView drv in dv)
            {
                string states = drv["TASKSTATES"].ToString();
                sb.Append("参与者:");
                sb.Append(drv["PARTICIPANT"]);
                sb.Append("\r\n");
                if (states == "2")
                {
                    sb.Append("执行者:");
                    sb.Append(drv["Principal"]);
                    sb.Append("\r\n");
                }
                sb.Append("任务状态:");
                sb.Append(this.GetStates(states));
                sb.Append("\r\n");
                sb.Append("开始时间:");
                sb.Append(drv["STARTDATE"]);
                sb.Append("\r\n");
                sb.Append("预计时间:");
                sb.Append(drv["DUEDATE"]);
                sb.Append("\r\n");
                
                if (states == "2" || states == "3")
                {
                    sb.Append("完成时间:");
                    sb.Append(drv["COMPLETEDATE"]);
                    sb.Append("\r\n");
                }
            }
            title = sb.ToString();
            string areaStr = "<area coords=\"{0}\" href=\"{1}\" title=\"{2}\" onclick=\"{3}\">\n";
            // The text is first escaped into a single-quoted script string and then
            // HTML-attribute-encoded, so it stays intact inside the onclick attribute.
            string onclick = string.Format(singleArea, JsEscape(title));
            return string.Format(areaStr, cordStr, "#", HttpUtility.HtmlAttributeEncode(title), HttpUtility.HtmlAttributeEncode(onclick));
        }
        return string.Format("<area coords=\"{0}\" href=\"{1}\" title=\"{2}\">\n", cordStr, "#", HttpUtility.HtmlAttributeEncode(title));
    }

    private static string JsEscape(string s)
    {
        // Backslashes are doubled first so that the backslashes added by the later replacements
        // are not doubled again. Each CRLF pair becomes a single \r escape. For example, "a'b"
        // followed by CRLF becomes a\'b\r.
        return s.Replace("\\", "\\\\").Replace("'", "\\'")
            .Replace("\r\n", "\\r").Replace("\r", "\\r").Replace("\n", "\\n");
    }

    private string GetStates(string states)
    {
        string st = "";
        // "0", "1", "2" and "4" each have their own label. "3" and any other value, including an
        // empty string, get the cancelled label.
        switch (states)
        {
            case "0": st = "已指派"; break;
            case "1": st = "重新指派"; break;
            case "2": st = "已完成"; break;
            case "4": st = "催办"; break;
            case "3":
            default: st = "已取消"; break;
        }
        return st;
    }
}
