/*
 * Lists the workflow process instances returned for the user ID held in CookieManager, with
 * paging, search, and row actions to cancel, suspend or resume. Each bind reloads that user's
 * instances, converts them to a DataSet, and filters them in memory through a DataView whose
 * RowFilter is kept in ViewState. The first view and every row action show state 3, "Show all"
 * clears the filter, and the search panel builds a filter from name, process definition and state.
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

namespace Console.Work
{
    public partial class ParticProcess : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.IsPostBack)
            {
                // State 3 is a value that GetState shows with its default running label.
                BindGridView(true, " PROCESSSTATE=3");
            }
        }

        /// <summary>
        /// 绑定GridView数据集
        /// </summary>
        /// <param name="reset"></param>
        private void BindGridView(bool reset, string filter)
        {
            // A reset stores the given filter. Paging handlers pass reset false, so the filter
            // stored by the last reset is used again.
            if (reset)
                ViewState["filter"] = filter;
            else
                filter = (string)ViewState["filter"];
            DataSet ds;
            DataView dv = new DataView();
            // The instances for the current cookie user are fetched again on each bind. ToDataSet
            // turns them into a table that the DataView can filter.
            ds = WFClient.GlobalApplication.ToDataSet(typeof(WFProcessInstance), WFClient.GlobalApplication.LoadParticProcess(CookieManager.UserID));
            dv.Table = ds.Tables[0];
            if (!string.IsNullOrEmpty(filter))
            {
                dv.RowFilter = filter;
            }
            // Binding the view lets the GridView page over the filtered rows, and dv.Count reports
            // their total.
            gvList.DataSource = dv;
            gvList.DataBind();

            lbpagerecord.Text = gvList.PageSize.ToString();
            lbrecord.Text = dv.Count.ToString();
            lballpage.Text = gvList.PageCount.ToString();
            lbcurpage.Text = (gvList.PageIndex + 1).ToString();
        }

        protected string GetState(object type)
        {
            string state;
            // "5" and "4" each have their own label. Every other value, including 3, falls through
            // to the running label.
            switch (type.ToString())
            {
                case "5":
                    state = "已终止";
                    break;
                case "4":
                    state = "已完成";
                    break;
                default:
                    state = "运行中";
                    break;
            }
            return state;
        }


        #region event

        protected void gvList_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName == "CEL")
            {
                try
                {
                    WFClient.GlobalApplication.CancelProcess(e.CommandArgument.ToString());
                    // After cancelling, the state-3 filter is stored again, replacing any search
                    // filter. An exception skips the rebind.
                    BindGridView(true, "PROCESSSTATE=3");
                }
                catch
                {
                }
            }
            else if (e.CommandName == "SUSPEND")
            {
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
                try
                {
                    WFClient.GlobalApplication.ResumeProcess(e.CommandArgument.ToString());
                    // As with cancel and suspend, a successful call rebinds with the state-3
                    // filter, and an exception leaves the grid untouched.
                    BindGridView(true, " PROCESSSTATE=3");
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// 首页
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void bnFirst_Click(object sender, ImageClickEventArgs e)
        {
            gvList.PageIndex = 0;
            // The empty filter is not used; reset false makes BindGridView reuse the filter in
            // ViewState.
            BindGridView(false, "");
        }

        /// <summary>
        /// 上页
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void bnProv_Click(object sender, ImageClickEventArgs e)
        {
            if (gvList.PageIndex > 0)
            {
                gvList.PageIndex -= 1;
                BindGridView(false, "");
            }
        }

        /// <summary>
        /// 下页
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void bnNext_Click(object sender, ImageClickEventArgs e)
        {
            if (gvList.PageIndex < gvList.PageCount - 1)
            {
                gvList.PageIndex += 1;
                BindGridView(false, "");
            }
        }

        /// <summary>
        /// 尾页
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void bnEnd_Click(object sender, ImageClickEventArgs e)
        {
            if (gvList.PageCount > 0)
            {
                gvList.PageIndex = gvList.PageCount - 1;
                BindGridView(false, "");
            }
        }

        /// <summary>
        /// 转至
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void bngo_Click(object sender, ImageClickEventArgs e)
        {
            int page;
            // Typing 5 sets the zero-based PageIndex 4. Invalid or out-of-range input only
            // restores the current page number in the box.
            if (int.TryParse(txtPage.Value, out page) && page >= 1 && page <= gvList.PageCount)
            {
                gvList.PageIndex = page - 1;
                BindGridView(false, "");
            }
            else
            {
                txtPage.Value = (gvList.PageIndex + 1).ToString();
            }
        }

        protected void bnAll_Click(object sender, EventArgs e)
        {
            // Storing an empty filter means later paging also lists every instance of this user.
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

        protected void bnFind_Click(object sender, ImageClickEventArgs e)
        {
            string filter = "";
            if (txtName.Text != "")
            {
                // Single quotes are doubled so the text stays inside the quoted literal. LIKE with
                // percent signs on both sides matches the text anywhere in the name.
                filter += string.Format(" NAME like '%{0}%'", txtName.Text.Replace("'", "''"));
            }
            if (txtProcessdef.Text != "")
            {
                if (filter != "")
                {
                    filter += " and ";
                }
                filter += string.Format(" PROCESSDEFNAME='{0}'", txtProcessdef.Text.Replace("'", "''"));
            }
            // "-1" stands for any state. Other values go into the expression unquoted as numbers.
            if(ddlState.SelectedValue!="-1")
            {
                if (filter != "")
                {
                    filter += " and ";
                }
                filter += string.Format(" PROCESSSTATE={0}", ddlState.SelectedValue);
            }
            // For example, definition "X" with state 5 gives " PROCESSDEFNAME='X' and
            // PROCESSSTATE=5". With no conditions, the list keeps its current filter and only the
            // panel closes.
            if (filter != "")
            {
                BindGridView(true, filter);
            }
            pnView.Visible = false;
        }
        #endregion
    }
}
