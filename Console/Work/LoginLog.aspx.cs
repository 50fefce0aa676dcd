/*
 * Lists login events in a paged grid, newest first. BindGridView queries event tracks whose Token
 * is "login", sorts them by SendDate descending through a DataView and refreshes the paging
 * labels. Every paging button sets the grid's page index and then calls BindGridView again, so
 * each page change re-runs the query.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using GalmeLix.BizPark.Basic;

namespace Console.Work
{
    public partial class LoginLog : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                // Binds only on the first request; postbacks rebind in the paging handlers.
                BindGridView(true);
            }
        }

        /// <summary>
        /// 绑定分页
        /// </summary>
        private void BindGridView(bool reset)
        {
            DataSet ds;
            DataView dv = new DataView();
            WFEventTrack criteria = new WFEventTrack();
            criteria.Token = "login";
            ds = WFClient.GlobalApplication.Query(criteria, "Token");

            dv.Table = ds.Tables[0];
            // Sorting the view before binding makes page 1 hold the most recent entries.
            dv.Sort = "SendDate desc";
            gvList.DataSource = dv;
            gvList.DataBind();
            lbpagerecord.Text = gvList.PageSize.ToString();
            lbrecord.Text = dv.Count.ToString();
            lballpage.Text = gvList.PageCount.ToString();
            // For example 45 events at a page size of 20 give 45 records, 3 pages, and page 1
            // after the first load.
            lbcurpage.Text = (gvList.PageIndex + 1).ToString();
        }
        /// <summary>
        /// 首页翻页
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void bnFirst_Click(object sender, ImageClickEventArgs e)
        {
            gvList.PageIndex = 0;
            BindGridView(false);
        }
        /// <summary>
        /// 前一页
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void bnProv_Click(object sender, ImageClickEventArgs e)
        {
            if (gvList.PageIndex > 0)
            {
                gvList.PageIndex -= 1;
                BindGridView(false);
            }
        }
        /// <summary>
        /// 下一页
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void bnNext_Click(object sender, ImageClickEventArgs e)
        {
            // The last valid index is PageCount minus one, so Next stops on the final page.
            if (gvList.PageIndex < gvList.PageCount - 1)
            {
                gvList.PageIndex += 1;
                BindGridView(false);
            }
        }
        /// <summary>
        /// 尾页
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void bnEnd_Click(object sender, ImageClickEventArgs e)
        {
            // With no events PageCount is zero and setting the index to minus one would throw, so
            // the button does nothing.
            if (gvList.PageCount > 0)
            {
                gvList.PageIndex = gvList.PageCount - 1;
                BindGridView(false);
            }
        }
        /// <summary>
        /// 到某页码查询
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void bngo_Click(object sender, ImageClickEventArgs e)
        {
            int page;
            // Accepts a one-based number from 1 to PageCount; anything else, including non-numeric
            // text, puts the current page number back in the box.
            if (int.TryParse(txtPage.Value, out page) && page >= 1 && page <= gvList.PageCount)
            {
                gvList.PageIndex = page - 1;
                BindGridView(false);
            }
            else
            {
                txtPage.Value = (gvList.PageIndex + 1).ToString();
            }
        }
    }
}
