/*
 * Lists workflow tasks in a paged grid and lets the user filter, cancel or roll them back.
 * BindGridView is the only path to the grid: it loads every task, applies a DataView row filter,
 * binds, and refreshes the paging labels. The filter is kept in ViewState, so paging handlers pass
 * reset=false and reuse it. The initial load, search, show-all and cancel instead store a new
 * filter. EscapeLikeValue prepares search text for the LIKE clauses of that filter.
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
using GalmeLix.BizPark.Basic;
using WF = GalmeLix.BizPark.Basic.WFClient;

namespace Console.Process
{
    public partial class Task : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                // The default view shows only tasks in states 0 and 1, which GetState labels as
                // assigned and reassigned.
                BindGridView(true, "TASKSTATES=0 or TASKSTATES=1");
            }
        }

        private void BindGridView(bool reset, string filter)
        {
            // With reset=false the filter argument is ignored and the one saved by the last reset
            // is reused, so paging keeps the current search.
            if (reset)
                this.ViewState["filter"] = filter;
            else
                filter = (string)this.ViewState["filter"];
            // All tasks are fetched on every bind; filtering and paging happen in memory on the
            // returned table.
            DataSet ds = WF.GlobalApplication.Query(typeof(WFTask));

            DataView dvSrc = new DataView();
            dvSrc.Table = ds.Tables[0];
            if (!string.IsNullOrEmpty(filter))
            {
                dvSrc.RowFilter = filter;
            }

            this.gvList.DataSource = dvSrc;
            this.gvList.DataBind();

            // The labels show page size, filtered row count, page count and the one-based current
            // page. PageCount is read after DataBind so that it reflects the filtered rows.
            this.lbpagerecord.Text = this.gvList.PageSize.ToString();
            this.lbrecord.Text = dvSrc.Count.ToString();
            this.lballpage.Text = this.gvList.PageCount.ToString();
            this.lbcurpage.Text = (this.gvList.PageIndex + 1).ToString();

        }        

        protected string GetState(object type)
        {
            string str;
            // Maps a task state code to its display text. Any code other than 0, 1 or 2 shows as
            // terminated.
            switch (type.ToString())
            {
                case "0":
                    str = "已指派";
                    break;
                case "1":
                    str = "重新指派";
                    break;
                case "2":
                    str = "已完成";
                    break;
                default:
                    str = "已终止";
                    break;
            }
            return str;
        }

        protected string GetUser(object o)
        {
            string str = o.ToString();
            // Values longer than 10 characters are cut to 7 plus "..", so a 12-character name
            // becomes 9 characters. A name of 8 to 10 characters is shown in full.
            if (str.Length > 10)
            {
                str = str.Substring(0, 7) + "..";
            }
            return str;
        }

        protected void gvList_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName == "CEL")
            {
                try
                {
                    // CommandArgument carries the task ID. After cancelling, the grid is rebound
                    // with the default state filter. Any exception is swallowed, leaving the grid
                    // unchanged.
                    WF.GlobalApplication.CancelTask(e.CommandArgument.ToString(),false);
                    BindGridView(true, " TASKSTATES=0 or TASKSTATES=1");
                }
                catch
                {
                }
            }
            else if (e.CommandName == "BACK")
            {            
                try
                {
                    WFTask task = new WFTask();
                    task.ID = e.CommandArgument.ToString();
                    // Loads the task by ID to learn its process instance and activity, then rolls
                    // the instance back to that activity. The grid is not rebound afterwards.
                    IList list = WF.GlobalApplication.Load(task, new string[] { "ID" }, true);
                    if(list.Count>0)
                    {
                       task = list[0] as WFTask;    
                       WF.GlobalApplication.Rollback(task.ProcInstID,task.ActivityID);
                    }
                }
                catch
                {
                }
                
            }
        }

        /// <summary>
        /// 第一页
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void bnFirst_Click(object sender, ImageClickEventArgs e)
        {
            this.gvList.PageIndex = 0;
            BindGridView(false,"");
        }

        /// <summary>
        /// 上一页
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void bnProv_Click(object sender, ImageClickEventArgs e)
        {
            if (this.gvList.PageIndex > 0)
            {
                this.gvList.PageIndex = this.gvList.PageIndex - 1;
                BindGridView(false,"");
            }
        }

        protected void bnNext_Click(object sender, ImageClickEventArgs e)
        {
            if (this.gvList.PageIndex < this.gvList.PageCount-1)
            {
                this.gvList.PageIndex = this.gvList.PageIndex + 1;
                BindGridView(false,"");
            }
        }

        protected void bnEnd_Click(object sender, ImageClickEventArgs e)
        {
            // Without this guard, a PageCount of 0 would set PageIndex to -1.
            if (this.gvList.PageCount > 0)
            {
                this.gvList.PageIndex = this.gvList.PageCount - 1;
                BindGridView(false,"");
            }
        }

        protected void bngo_Click(object sender, ImageClickEventArgs e)
        {
            int page;
            // The box takes one-based page numbers, so entry 3 selects PageIndex 2. Non-numeric or
            // out-of-range input instead resets the box to the current page.
            if (int.TryParse(this.txtPage.Value, out page) && page >= 1 && page <= this.gvList.PageCount)
            {
                this.gvList.PageIndex = page - 1;
                BindGridView(false,"");
            }
            else
            {
                this.txtPage.Value = (this.gvList.PageIndex + 1).ToString();
            }
        }

        protected void bnAll_Click(object sender, EventArgs e)
        {
            BindGridView(true, "");
        }

        protected void bnQuery_Click(object sender, EventArgs e)
        {
            this.pnView.Visible = true;
        }

        protected void bnFind_Click(object sender, ImageClickEventArgs e)
        {
            string filter = "";
            // Each non-empty field adds a clause, joined by "and". For example, name "ab" with
            // state 2 gives " DISPLAYNAME like '%ab%' and  TASKSTATES=2".
            if (this.txtName.Text != "")
            {
                filter += string.Format(" DISPLAYNAME like '%{0}%'", EscapeLikeValue(this.txtName.Text));
            }
            if (this.txtUser.Text != "")
            {
                if (filter!="")
                {
                    filter += " and ";
                }
                filter += string.Format(" PARTICIPANT like '%{0}%'", EscapeLikeValue(this.txtUser.Text));
            }
            if (this.txtProcess.Text != "")
            {
                if (filter != "")
                {
                    filter += " and ";
                }
                filter += string.Format(" PROCNAME like '%{0}%'", EscapeLikeValue(this.txtProcess.Text));
            }
            // "-1" in the state list means no state condition; any other value is inserted as a
            // numeric comparison.
            if (this.ddlState.SelectedValue!="-1")
            {
                if (filter != "")
                {
                    filter += " and ";
                }
                filter += string.Format(" TASKSTATES={0}", this.ddlState.SelectedValue);
            }

            // With no criteria the filter stays empty and the grid is not rebound, so the previous
            // results remain. The panel closes either way.
            if (filter != "")
            {
                BindGridView(true, filter);            
            }
            this.pnView.Visible = false;    
        }

        /// <summary>
        /// Escapes text for a DataView LIKE pattern. Brackets, % and * are wrapped in brackets so
        /// they match literally, and a single quote is doubled so it stays inside the string
        /// literal. For example, "50%" becomes "50[%]" and "a'b" becomes "a''b".
        /// </summary>
        private static string EscapeLikeValue(string value)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (char ch in value)
            {
                switch (ch)
                {
                    case '[':
                    case ']':
                    case '%':
                    case '*':
                        sb.Append('[').Append(ch).Append(']');
                        break;
                    case '\'':
                        sb.Append("''");
                        break;
                    default:
                        sb.Append(ch);
                        break;
                }
            }
            return sb.ToString();
        }

        protected void bnClose_Click(object sender, ImageClickEventArgs e)
        {
            this.pnView.Visible = false;
        }
    }
}
