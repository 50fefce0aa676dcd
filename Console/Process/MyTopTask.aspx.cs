/*
 * Shows the current user's tasks in a paged grid. The drop-down picks the source: "-1" gives
 * completed tasks, "2" gives proxy tasks, and any other value gives the user's tasks, narrowed by
 * state for "0" and "1". A search panel builds a LIKE filter that is stored in ViewState, so
 * paging rebinds keep it, while changing the type clears it. The paging handlers move PageIndex
 * and rebind, and the labels show page size, row count and position. A row's "get" command calls
 * the task back.
 */
using System;
using System.Data;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using GalmeLix.BizPark.Basic;
using MagicAjax;
namespace Console.Process
{
    public class MyTopTask : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected MagicAjax.UI.Controls.AjaxPanel AjaxPanel1;
        protected DropDownList ddlQuery;
        protected LinkButton bnQuery;
        protected GridView gvList;
        protected Label lbrecord;
        protected Label lbcurpage;
        protected Label lballpage;
        protected Label lbpagerecord;
        protected ImageButton bnFirst;
        protected ImageButton bnProv;
        protected ImageButton bnNext;
        protected ImageButton bnEnd;
        protected HtmlInputText txtPage;
        protected ImageButton bngo;
        protected Panel pnView;
        protected TextBox txtName;
        protected TextBox txtUser;
        protected TextBox txtProcess;
        protected Label lbMessage;
        protected ImageButton bnFind;
        protected ImageButton bnClose;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
                this.BindGridView(true, "");
        }
        private void BindGridView(bool reset, string filter)
        {
            // A new list keeps its filter for the paging buttons, which pass none.
            if (reset)
                this.ViewState["filter"] = filter;
            else
                filter = (string)this.ViewState["filter"];
            DataView dv = new DataView();
            // Completed and proxy lists are used unfiltered; only the general task list gets a
            // state filter.
            if (this.ddlQuery.SelectedValue == "-1")
            {
                DataSet ds = WFClient.GlobalApplication.ToDataSet(typeof(WFTask), WFClient.GlobalApplication.GetCompleteTasks(CookieManager.Departmentid, CookieManager.UserID));
                dv.Table = ds.Tables[0];
            }
            else if (this.ddlQuery.SelectedValue == "2")
            {
                DataSet ds = WFClient.GlobalApplication.ToDataSet(typeof(WFTask), WFClient.GlobalApplication.GetProxyTasks(CookieManager.UserID));
                dv.Table = ds.Tables[0];
            }
            else
            {
                   DataSet ds = WFClient.GlobalApplication.ToDataSet(typeof(WFTask), WFClient.GlobalApplication.GetTasks(CookieManager.Departmentid, CookieManager.UserID));
                dv.Table = ds.Tables[0];

                if (this.ddlQuery.SelectedValue == "0")
                {
                    // States 0 and 1 are the codes GetState labels 已指派 and 重新指派; value "1" below
                    // keeps only state 4, labelled 催办.
                    dv.RowFilter = "TaskStates=0 or TaskStates=1";
                }
                else if (this.ddlQuery.SelectedValue == "1")
                {
                    dv.RowFilter = "TaskStates=4";
                }
            }

            ///自定义过滤
            if (!string.IsNullOrEmpty(filter))
                dv.RowFilter = string.IsNullOrEmpty(dv.RowFilter) ? filter : "(" + dv.RowFilter + ") and (" + filter + ")";

            // Higher priority comes first, then the newest start date within equal priority.
            dv.Sort = "PRIORITY desc,STARTDATE desc";
            this.gvList.DataSource = dv;
            this.gvList.DataBind();

            this.lbpagerecord.Text = this.gvList.PageSize.ToString();
            this.lbrecord.Text = dv.Count.ToString();

            this.lballpage.Text = this.gvList.PageCount.ToString();
            // PageIndex is zero-based, so the label shows it plus one.
            this.lbcurpage.Text = (this.gvList.PageIndex + 1).ToString();
        }
        protected string GetState(object type)
        {
            // The value is turned into a string, so numeric and text codes both match; codes such
            // as "3" fall through to 其它.
            switch (type.ToString())
            {
                case "0":
                    return "已指派";
                case "1":
                    return "重新指派";
                case "2":
                    return "已完成";
                case "4":
                    return "催办";
            }

            return "其它";
        }
        protected string GetUser(Object o)
        {
            string s = o.ToString();
            // Values longer than 10 characters become their first 7 plus "..", e.g. 12 characters
            // become 9. A value of exactly 10 characters is shown whole.
            if (s.Length > 10)
            {
                s = s.Substring(0, 7) + "..";
            }
            return s;
        }
        protected void bnFirst_Click(object sender, ImageClickEventArgs e)
        {
            this.gvList.PageIndex = 0;
            this.BindGridView(false, "");
        }

        protected void bnProv_Click(object sender, ImageClickEventArgs e)
        {
            if (gvList.PageIndex > 0)
            {
                this.gvList.PageIndex--;
                this.BindGridView(false, "");
            }
        }

        protected void bnNext_Click(object sender, ImageClickEventArgs e)
        {
            // When PageCount is 0, this condition is false, so an empty grid never moves.
            if (gvList.PageIndex < gvList.PageCount - 1)
            {
                this.gvList.PageIndex++;
                this.BindGridView(false, "");
            }
        }

        protected void bnEnd_Click(object sender, ImageClickEventArgs e)
        {
            if (gvList.PageCount > 0)
            {
                this.gvList.PageIndex = gvList.PageCount - 1;
                this.BindGridView(false, "");
            }
        }

        protected void bngo_Click(object sender, ImageClickEventArgs e)
        {
            int page;
            // Bad input resets the box to the current one-based page, e.g. "abc", "0", or a number
            // past PageCount.
            if (this.txtPage.Value == ""
                || !int.TryParse(this.txtPage.Value, out page)
                || page < 1
                || page > this.gvList.PageCount)
            {
                this.txtPage.Value = (this.gvList.PageIndex + 1).ToString();
                return;
            }

            // Converts the one-based page typed by the user to the grid's zero-based index.
            this.gvList.PageIndex = page - 1;
            this.BindGridView(false,"");
        }

        protected void bnQuery_Click(object sender, EventArgs e)
        {
            // Only reveals the search panel; the grid is not rebound until bnFind.
            this.pnView.Visible = true;
        }

        //转义过滤表达式中的特殊字符
        private static string EscapeLike(string value)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char ch in value)
            {
                if (ch == '\'')
                    sb.Append("''");
                else if (ch == '[' || ch == ']' || ch == '*' || ch == '%')
                    sb.Append('[').Append(ch).Append(']');
                else
                    sb.Append(ch);
            }
            return sb.ToString();
        }

        protected void bnFind_Click(object sender, ImageClickEventArgs e)
        {
            // Non-empty boxes are joined with " and ", e.g. name "x" and user "y" give "
            // DISPLAYNAME like '%x%' and  PARTICIPANT like '%y%'".
            string filter = "";
            if (txtName.Text != "")
            {
                filter += string.Format(" DISPLAYNAME like '%{0}%'", EscapeLike(txtName.Text));
            }
            if (this.txtUser.Text != "")
            {
                if (filter != "") filter+=" and ";
                filter += string.Format(" PARTICIPANT like '%{0}%'", EscapeLike(txtUser.Text));
            }
            if (this.txtProcess.Text != "")
            {
                if (filter != "") filter += " and ";
                filter += string.Format(" PROCNAME like '%{0}%'", EscapeLike(txtProcess.Text));
            }
            // With every box empty, nothing is rebound, so the previous filter in ViewState and
            // the grid stay as they were.
            if (filter != "") 
                this.BindGridView(true, filter);

            this.pnView.Visible = false;
        }
        //关闭查询
        protected void bnClose_Click(object sender, ImageClickEventArgs e)
        {
            this.pnView.Visible = false;
        }
        //切换查询类型
        protected void ddlQuery_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Passing reset with an empty filter drops any search filter while re-querying for the
            // new type.
            BindGridView(true, "");
        }
        //调回
        protected void gvList_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            // CommandArgument carries the task ID. The first loaded match supplies the process
            // instance and activity for GetbackTasks. Any failure, including no match, ends
            // silently, and the grid is not rebound here.
            if (e.CommandName == "get")
            {
                try
                {
                    //加载任务
                    WFTask task = new WFTask();
                    task.ID = e.CommandArgument.ToString();
                    task = WFClient.GlobalApplication.Load(task, "ID", true)[0] as WFTask;

                    //调回任务
                    WFClient.GlobalApplication.GetbackTasks(task.ProcInstID, task.ActivityID);
                }
                catch
                {
                }
            }
        }
    }
}
