/*
 * Lists the activity instances of one process instance, chosen by the "id" query-string value, and
 * lets each one be cancelled or started from the grid. BindGridView queries by example with
 * ProcInstID set, wraps the table in a DataView and applies an optional row filter. The filter is
 * kept in ViewState so the paging buttons can rebind with the same one. One button applies a fixed
 * TOKEN filter, and each row command rebinds with an empty filter, which clears it.
 */
using System;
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
    public class Activities : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected MagicAjax.UI.Controls.AjaxPanel AjaxPanel1;
        protected Label lbName;
        protected LinkButton bnAll;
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

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                lbName.Text = HttpUtility.HtmlEncode(Request.QueryString["name"]);
                BindGridView("");
            }
        }
        private void BindGridView(string filter)
        {
            // Saved on every bind, so whatever the last call passed, including "", is what the
            // paging buttons reuse.
            ViewState["filter"] = filter;
            WFActivityInstance ai = new WFActivityInstance();
            ai.ProcInstID = Request.QueryString["id"];
            // The string array names ProcInstID as the property of ai to query on.
            DataSet ds = WFClient.GlobalApplication.Query(ai, new string[] { "ProcInstID" });

            DataView dv = new DataView();
            dv.Table = ds.Tables[0];

            // A null or empty filter leaves RowFilter unset, so every activity of the process is
            // shown. With "TOKEN='Task'", only rows whose TOKEN column equals Task remain.
            if (!string.IsNullOrEmpty(filter))
                dv.RowFilter = filter;

            gvList.DataSource = dv;
            gvList.DataBind();

            lbpagerecord.Text = gvList.PageSize.ToString();
            // Counts the rows that pass the filter, not all rows returned by the query.
            lbrecord.Text = dv.Count.ToString();
            lballpage.Text = gvList.PageCount.ToString();
            lbcurpage.Text = (gvList.PageIndex + 1).ToString();
        }
        protected void gvList_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            // "DEL" cancels and "ACT" starts the activity whose ID is the command argument. Both
            // rebind with "", which clears the filter. Any exception is swallowed and the grid is
            // left as it was.
            if (e.CommandName == "DEL")
            {
                try
                {
                    WFClient.GlobalApplication.CancelActivity(e.CommandArgument.ToString());
                    BindGridView("");
                }
                catch
                {
                }
            }
            else if (e.CommandName == "ACT")
            {
                try
                {
                    WFClient.GlobalApplication.StartActivity(e.CommandArgument.ToString());
                    BindGridView("");
                }
                catch
                {
                }
            }
        }

        protected void bnFirst_Click(object sender, ImageClickEventArgs e)
        {

            gvList.PageIndex = 0;
            // Reuses the filter saved by the last bind, so paging stays within the same subset of
            // rows.
            BindGridView((string)ViewState["filter"]);
        }

        protected void bnProv_Click(object sender, ImageClickEventArgs e)
        {

            if (gvList.PageIndex > 0)
            {
                gvList.PageIndex = gvList.PageIndex - 1;
                BindGridView((string)ViewState["filter"]);
            }
        }

        protected void bnNext_Click(object sender, ImageClickEventArgs e)
        {

            if (gvList.PageIndex < (gvList.PageCount - 1))
            {
                gvList.PageIndex = gvList.PageIndex + 1;
                BindGridView((string)ViewState["filter"]);
            }
        }

        protected void bnEnd_Click(object sender, ImageClickEventArgs e)
        {

            if (gvList.PageCount > 0)
            {
                gvList.PageIndex = gvList.PageCount - 1;
                BindGridView((string)ViewState["filter"]);
            }
        }

        protected void bngo_Click(object sender, ImageClickEventArgs e)
        {

            int page;
            // Only 1 to PageCount is accepted, stored zero-based. Otherwise the box is reset to
            // the current page number and the filter and page stay as they are.
            if (int.TryParse(txtPage.Value, out page) && page >= 1 && page <= gvList.PageCount)
            {
                gvList.PageIndex = page - 1;
                BindGridView((string)ViewState["filter"]);
            }
            else
                txtPage.Value = (gvList.PageIndex + 1).ToString();
        }
        protected void bnAll_Click(object sender, EventArgs e)
        {
            // Narrows the list to rows whose TOKEN is 'Task' and stores that filter for later
            // paging.
            BindGridView("TOKEN='Task'");
        }
    }
}
