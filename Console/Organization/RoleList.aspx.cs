/*
 * Lists every role with paging and offers a panel for adding or renaming a role. The row command
 * "EDT" loads a role into the panel and keeps its ID in lbID, which bnSave_Click reads as the
 * mode: text means edit and empty means add. bnClose_Click hides the panel, clears the fields
 * including lbID, and rebinds, which is how the grid shows saved changes. Deleting a role rebinds
 * at once.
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
    public partial class RoleList : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Page.IsPostBack == false)
            {
                BindGridView();
            }
        }

        /// <summary>
        /// 绑定GridView
        /// </summary>
        private void BindGridView()
        {
            DataSet ds;
            // All roles are queried on each bind, and the GridView picks out the rows of the
            // current page by PageIndex.
            ds = WFClient.GlobalApplication.Query(typeof(WFRole));
            gvList.DataSource = ds;
            gvList.DataBind();

            lbpagerecord.Text = gvList.PageSize.ToString();
            // The count comes from the first table of the query result, so that table must exist
            // even when there are no roles.
            lbrecord.Text = ds.Tables[0].Rows.Count.ToString();
            lballpage.Text = gvList.PageCount.ToString();
            lbcurpage.Text = (gvList.PageIndex + 1).ToString();
        }

        protected void gvList_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName == "DEL")
            {
                try
                {
                    // The command argument is the role ID. If removal throws, the empty catch
                    // leaves the grid as it was.
                    WFClient.GlobalApplication.RemoveRole(e.CommandArgument.ToString());
                    BindGridView();
                }
                catch
                {
                }
            }
            else if (e.CommandName == "EDT")
            {
                WFRole role = WFClient.GlobalApplication.GetRole(e.CommandArgument.ToString());
                // If no role matches the ID, the panel and fields stay unchanged.
                if (role != null)
                {
                    txtName.Text = role.Name;
                    // Storing the ID here switches the next save to edit mode.
                    lbID.Text = role.ID;
                    pnView.Visible = true;
                }
            }
        }

        #region 导航

        /// <summary>
        /// 首页
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void bnFirst_Click(object sender, ImageClickEventArgs e)
        {
            gvList.PageIndex = 0;
            BindGridView();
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
                BindGridView();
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
            if (gvList.PageCount > 0)
            {
                gvList.PageIndex = gvList.PageCount - 1;
                BindGridView();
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
            // Entering 2 sets the zero-based PageIndex to 1. Any value that does not parse or lies
            // outside 1 to PageCount puts the current page number back into the box instead.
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

        #region 编辑表单


        protected void bnNew_Click(object sender, EventArgs e)
        {
            // Only shows the panel. The form adds a role only while lbID is empty, as
            // bnClose_Click leaves it; otherwise a save edits the role loaded last.
            pnView.Visible = true;
        }

        protected void bnClose_Click(object sender, ImageClickEventArgs e)
        {
            pnView.Visible = false;
            txtName.Text = "";
            lbID.Text = "";
            lbMessage.Text = "";
            BindGridView();
        }

        protected void bnSave_Click(object sender, ImageClickEventArgs e)
        {
            try
            {
                WFRole role = new WFRole();
                // Edit keeps the stored ID; add sends a role with only a name.
                if (lbID.Text != "")
                {
                    role.ID = lbID.Text;
                    role.Name = txtName.Text;
                    WFClient.GlobalApplication.EditRole(role);
                }
                else
                {
                    role.Name = txtName.Text;
                    WFClient.GlobalApplication.AddRole(role);
                }
                // The grid is not rebound here; it refreshes when the panel is closed.
                lbMessage.Text = "保存成功。";
            }
            catch
            {
                // An exception from either EditRole or AddRole ends here.
                lbMessage.Text = "保存失败。";
            }
        }
        #endregion
    }
}
