/*
 * Shows the proxy records for the current user in a paged grid, with cancellation from the grid
 * and a link to a separate page for adding one. BindGridView loads the user's proxies through
 * LoadProxy with CookieManager.UserID, converts the list into a DataSet with ToDataSet and binds
 * it. The paging handlers set gvList.PageIndex and then rebind. Each bind queries again, so the
 * grid reflects the stored proxies as of that postback.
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

namespace Console.Organization
{
    public class ProxyList : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected MagicAjax.UI.Controls.AjaxPanel AjaxPanel1;
        protected LinkButton bnNew;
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
                BindGridView(true);
            }
        }
        /// <summary>
        /// The list is loaded for the user ID that CookieManager.UserID returns. lbrecord counts
        /// all the loaded proxies, not only the page shown.
        /// </summary>
        private void BindGridView(bool reset)
        {
            DataSet ds = WFClient.GlobalApplication.ToDataSet(typeof(WFProxy), WFClient.GlobalApplication.LoadProxy(CookieManager.UserID));
            gvList.DataSource = ds;
            gvList.DataBind();

            lbpagerecord.Text = gvList.PageSize.ToString();
            lbrecord.Text = ds.Tables[0].Rows.Count.ToString();
            lballpage.Text = gvList.PageCount.ToString();
            lbcurpage.Text = (gvList.PageIndex + 1).ToString();
        }
        protected void gvList_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            // The command argument is passed to CancelProxy. On an exception nothing is rebound
            // and no message is shown.
            if (e.CommandName == "DEL")
            {
                try
                {
                    WFClient.GlobalApplication.CancelProxy(e.CommandArgument.ToString());
                    BindGridView(true);
                }
                catch
                {
                }
            }
        }

        protected void bnFirst_Click(object sender, ImageClickEventArgs e)
        {

            gvList.PageIndex = 0;
            BindGridView(false);
        }

        protected void bnProv_Click(object sender, ImageClickEventArgs e)
        {

            if (gvList.PageIndex > 0)
            {
                gvList.PageIndex = gvList.PageIndex - 1;
                BindGridView(false);
            }
        }

        protected void bnNext_Click(object sender, ImageClickEventArgs e)
        {

            // On the last page, or with an empty grid where PageCount is 0, the click does
            // nothing.
            if (gvList.PageIndex < (gvList.PageCount - 1))
            {
                gvList.PageIndex = gvList.PageIndex + 1;
                BindGridView(false);
            }
        }

        protected void bnEnd_Click(object sender, ImageClickEventArgs e)
        {

            // Skips the jump when there are no pages, where PageCount - 1 would be -1.
            if (gvList.PageCount > 0)
            {
                gvList.PageIndex = gvList.PageCount - 1;
                BindGridView(false);
            }
        }

        protected void bngo_Click(object sender, ImageClickEventArgs e)
        {
            int page;
            // Only 1 to PageCount is accepted, and it is stored as the zero-based index, so "2"
            // becomes index 1. Other input restores the current page number in the box.
            if (int.TryParse(txtPage.Value, out page) && page >= 1 && page <= gvList.PageCount)
            {
                gvList.PageIndex = page - 1;
                BindGridView(false);
            }
            else
                txtPage.Value = (gvList.PageIndex + 1).ToString();
        }
        protected void bnNew_Click(object sender, EventArgs e)
        {
            // Adding a proxy happens on Proxy.aspx; this page only lists and cancels.
            Response.Redirect("Proxy.aspx");
        }
    }
}
