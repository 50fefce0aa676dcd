/*
 * Lists workflow groups in a paged grid and edits them in a panel on the same page. BindGridView
 * loads every group, binds the grid and refreshes the four paging labels. Each handler that
 * changes the data or the page index calls it afterwards. The hidden ID label is the state shared
 * by row edit, new and save: when it is empty the next save adds a group, otherwise it edits that
 * group.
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

namespace Console.Organization
{
    /// <summary>
    /// 组信息列表
    /// </summary>
    public partial class GroupList : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Binds only on the first request; later requests rebind inside the handlers that
            // change the list or the page.
            if (!this.Page.IsPostBack)
            {
                BindGridView();
            }
        }

        #region 绑定
        /// <summary>
        /// 绑定
        /// </summary>
        private void BindGridView()
        {
            DataSet ds = WFClient.GlobalApplication.Query(typeof(WFGroup ));
            gvList.DataSource = ds;
            gvList.DataBind();
            lbpagerecord.Text = gvList.PageSize.ToString();
            // The total counts rows of the first table, while the page count comes from the grid;
            // for example 23 groups at a page size of 10 give 23 here and 3 pages.
            lbrecord.Text = ds.Tables[0].Rows.Count.ToString();
            lballpage.Text = gvList.PageCount.ToString();
            lbcurpage.Text = (gvList.PageIndex + 1).ToString();
        }
        #endregion

        protected void gvList_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName == "DEL")
            {
                try
                {
                    // The command argument carries the group ID; if removal throws, the exception
                    // is swallowed and the grid is not rebound.
                    WFClient.GlobalApplication.RemoveGroup(e.CommandArgument.ToString());
                    BindGridView();
                }
                catch { }
            }
            else if (e.CommandName == "EDT")
            {
                WFGroup group = WFClient.GlobalApplication.GetGroup(e.CommandArgument.ToString());
                if (group != null)
                {
                    this.txtName.Text = group.Name;
                    // Filling the ID label is what makes bnSave take the edit branch for this
                    // group.
                    this.lbID.Text = group.ID;
                    pnView.Visible = true;
                }
            }
        }
        #region 翻页事件
        /// <summary>
        /// 首页翻页
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void bnFirst_Click(object sender, ImageClickEventArgs e)
        {
            gvList.PageIndex = 0;
            BindGridView();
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
                BindGridView();
            }
        }
        /// <summary>
        /// 下一页
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void bnNext_Click(object sender, ImageClickEventArgs e)
        {
            // With 3 pages the last index is 2, so the button does nothing there.
            if (gvList.PageIndex < gvList.PageCount - 1)
            {
                gvList.PageIndex += 1;
                BindGridView();
            }
        }
        /// <summary>
        /// 尾页
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void bnEnd_Click(object sender, ImageClickEventArgs e)
        {
            // An empty list gives zero pages, and setting the index to minus one would throw,
            // hence the guard.
            if (gvList.PageCount > 0)
            {
                gvList.PageIndex = gvList.PageCount - 1;
                BindGridView();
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
            // The box holds a one-based page; with 3 pages, "3" moves to index 2, while "0", "4"
            // or non-numeric text put the current page back in the box.
            if (int.TryParse(txtPage.Value, out page) && page >= 1 && page <= gvList.PageCount)
            {
                gvList.PageIndex = page - 1;
                BindGridView();
            }
            else
            {
                txtPage.Value = (gvList.PageIndex + 1).ToString();
            }
        }
        #endregion

        protected void bnNew_Click(object sender, EventArgs e)
        {
            pnView.Visible = true;
            // Clearing the ID label makes the next save add a new group.
            txtName.Text = "";
            lbID.Text = "";
            lbMessage.Text = "";
        }


        protected void bnClose_Click(object sender, ImageClickEventArgs e)
        {
            pnView.Visible = false;
            txtName.Text = "";
            lbID.Text = "";
            lbMessage.Text = "";
            // Saving does not rebind the grid, so saved changes appear here when the panel is
            // closed.
            BindGridView();
        }

        protected void bnSave_Click(object sender, ImageClickEventArgs e)
        {
            try
            {
                WFGroup group = new WFGroup();
                if (lbID.Text != "")
                {
                    group.ID = lbID.Text;
                    group.Name = txtName.Text;
                    WFClient.GlobalApplication.EditGroup(group);
                }
                else
                {
                    group.Name = txtName.Text;
                    WFClient.GlobalApplication.AddGroup(group);
                    // Copies back whatever ID the group holds after AddGroup, so once that ID is
                    // set a second save from the same panel takes the edit branch.
                    lbID.Text = group.ID;
                }
                lbMessage.Text = "保存成功。";
            }
            catch
            {
                // Any exception from add or edit only shows the failure message; the panel stays
                // open with its input.
                lbMessage.Text = "保存失败。";
            }

        }
    }
}
