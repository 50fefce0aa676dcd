/*
 * Lists every process instance in a paged grid, filtered by a RowFilter that can be changed from a
 * search panel, and runs process-level actions from the grid rows. BindGridView loads all
 * instances and applies a filter through a DataView. The filter is stored in ViewState when reset
 * is true and read back when it is false, which is how the paging buttons keep the current search.
 * The first load and each cancel, suspend and resume show the PROCESSSTATE=3 subset, and the "all"
 * button clears the filter. Other row commands send reminders for running activities or redirect
 * to the process's edit form.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using GalmeLix.BizPark.Basic;

namespace Console.Process
{
    public class AllProcessInst : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected MagicAjax.UI.Controls.AjaxPanel AjaxPanel1;
        protected LinkButton bnAll;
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
        protected TextBox txtStarter;
        protected TextBox txtProcessdef;
        protected DropDownList ddlState;
        protected Label lbMessage;
        protected ImageButton bnFind;
        protected ImageButton bnClose;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                BindGridView(true, " PROCESSSTATE=3");
            }
        }
        private void BindGridView(bool reset, string filter)
        {
            // A new list keeps its filter for the paging buttons, which pass none.
            if (reset)
                ViewState["filter"] = filter;
            else
                filter = (string)ViewState["filter"];
            // Every process instance is loaded on each bind and narrowed in memory by the
            // DataView; the filter is not passed to the query.
            DataSet ds = WFClient.GlobalApplication.Query(typeof(WFProcessInstance));

            DataView dv = new DataView();
            dv.Table = ds.Tables[0];

            if (!string.IsNullOrEmpty(filter))
                dv.RowFilter = filter;

            gvList.DataSource = dv;
            gvList.DataBind();

            lbpagerecord.Text = gvList.PageSize.ToString();
            // Counts only the rows that pass the filter.
            lbrecord.Text = dv.Count.ToString();
            lballpage.Text = gvList.PageCount.ToString();
            lbcurpage.Text = (gvList.PageIndex + 1).ToString();
        }
        /// <summary>
        /// Converts a state value from the grid's data to display text. "5" gives the terminated
        /// text, "4" the completed text, and any other value, including 3, the running text. A null
        /// argument makes type.ToString() throw.
        /// </summary>
        protected string GetState(object type)
        {
            string values;
            switch (type.ToString())
            {
                case ("5"):
                    {
                        values = "已终止";
                        break;
                    }
                case ("4"):
                    {
                        values = "已完成";
                        break;
                    }
                default:
                    {
                        values = "运行中";
                        break;
                    }
            }

            return values;
        }
        protected void gvList_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            // Each branch receives the process instance ID as the command argument. Cancel,
            // suspend and resume rebind with reset, which replaces any search filter with
            // PROCESSSTATE=3 and keeps the page index. Failures in the try blocks are swallowed
            // with no message.
            if (e.CommandName == "CEL")
            {
                // 取消该流程
                try
                {
                    WFClient.GlobalApplication.CancelProcess(e.CommandArgument.ToString());
                    BindGridView(true, " PROCESSSTATE=3");
                }
                catch
                {
                }
            }
            else if (e.CommandName == "SUSPEND")
            {
                // 挂起该流程
                try
                {
                    WFClient.GlobalApplication.SuspendProcess(e.CommandArgument.ToString());
                    BindGridView(true, " PROCESSSTATE=3");
                }
                catch
                {
                }
            }
            else if (e.CommandName == "RESUME")
            {
                // 恢复此挂起的流程
                try
                {
                    WFClient.GlobalApplication.ResumeProcess(e.CommandArgument.ToString());
                    BindGridView(true, " PROCESSSTATE=3");
                }
                catch
                {
                }
            }
            else if (e.CommandName == "Remind")
            {
                // 催办运行中的活动
                try
                {
                    // Selects the activity instances of this process whose ActivityState is
                    // Running; the array names the two properties to match on.
                    WFActivityInstance criteria = new WFActivityInstance();
                    criteria.ActivityState = ActivityStates.Running;
                    criteria.ProcInstID = e.CommandArgument.ToString();
                    IList list = WFClient.GlobalApplication.Load(criteria, new string[] { "ActivityState", "ProcInstID" }, true);
                    foreach (WFActivityInstance ai in list)
                    {
                        // One reminder is sent per running activity. If a RemindTask call throws,
                        // the loop stops and the remaining activities get no reminder.
                        WFClient.GlobalApplication.RemindTask(ai.ID, true);
                    }
                }
                catch
                {
                }
            }
            else if (e.CommandName == "report")
            {
                // 打开流程的编辑表单
                string editXhtmlname = (WFClient.GlobalApplication.GetCustomAttribute(e.CommandArgument.ToString(), "EditForm")).ToString();
                // Builds a path under ../Task/ from the process's EditForm custom attribute and
                // passes the process ID as the processid query value. This branch has no try, and
                // a null attribute makes the ToString call throw before the redirect.
                Response.Redirect("../Task/" + editXhtmlname + "?processid=" + e.CommandArgument.ToString());
            }
        }
        protected void bnFirst_Click(object sender, ImageClickEventArgs e)
        {

            gvList.PageIndex = 0;
            BindGridView(false, "");
        }

        protected void bnProv_Click(object sender, ImageClickEventArgs e)
        {

            if (gvList.PageIndex > 0)
            {
                gvList.PageIndex = gvList.PageIndex - 1;
                BindGridView(false, "");
            }
        }

        protected void bnNext_Click(object sender, ImageClickEventArgs e)
        {

            if (gvList.PageIndex < (gvList.PageCount - 1))
            {
                gvList.PageIndex = gvList.PageIndex + 1;
                BindGridView(false, "");
            }
        }

        protected void bnEnd_Click(object sender, ImageClickEventArgs e)
        {

            if (gvList.PageCount > 0)
            {
                gvList.PageIndex = gvList.PageCount - 1;
                BindGridView(false, "");
            }
        }

        protected void bngo_Click(object sender, ImageClickEventArgs e)
        {
            int page;
            if (int.TryParse(txtPage.Value, out page) && page >= 1 && page <= gvList.PageCount)
            {
                gvList.PageIndex = page - 1;
                BindGridView(false, "");
            }
            else
                txtPage.Value = (gvList.PageIndex + 1).ToString();
        }
        protected void bnAll_Click(object sender, EventArgs e)
        {
            // Resets the stored filter to empty, so the grid shows every process instance whatever
            // its state.
            BindGridView(true, "");
        }
        protected void bnQuery_Click(object sender, EventArgs e)
        {
            pnView.Visible = true;
        }

        protected void bnClose_Click(object sender, ImageClickEventArgs e)
        {
            pnView.Visible = false;
        }

        /// <summary>
        /// Builds a DataView RowFilter expression from the search fields, joining each non-empty
        /// one with " and ". Single quotes are doubled so they stay inside the quoted literal: a
        /// name of x'y with the other fields empty gives " NAME like '%x''y%'".
        /// </summary>
        protected void bnFind_Click(object sender, ImageClickEventArgs e)
        {
            string filter = "";
            if (txtName.Text != "")
            {
                filter += string.Format(" NAME like '%{0}%'", txtName.Text.Replace("'", "''"));
            }
            if (txtStarter.Text != "")
            {
                if (filter != "")
                {
                    filter += " and ";
                }
                filter += string.Format(" INITIATOR='{0}'", txtStarter.Text.Replace("'", "''"));
            }
            if (txtProcessdef.Text != "")
            {
                if (filter != "")
                {
                    filter += " and ";
                }
                filter += string.Format(" PROCESSDEFNAME='{0}'", txtProcessdef.Text.Replace("'", "''"));
            }
            // "-1" means no state condition; any other value is inserted unquoted, as a number.
            if (ddlState.SelectedValue != "-1")
            {
                if (filter != "")
                {
                    filter += " and ";
                }
                filter += string.Format(" PROCESSSTATE={0}", ddlState.SelectedValue);
            }
            // With every field empty the filter stays "", the grid is not rebound, and the
            // previous filter stays in force. The panel closes either way.
            if (filter != "")
            {
                BindGridView(true, filter);
            }
            pnView.Visible = false;
        }
    }
}
