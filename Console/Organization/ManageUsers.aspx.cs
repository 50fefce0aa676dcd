/*
 * Lists the users who belong to one role or one group, with paging, removal of a member, and a
 * link to add members. The query string drives it: "type" equal to "role" selects the role calls
 * and any other value selects the group calls, while "id" names the role or group. Each paging
 * handler sets the GridView PageIndex before calling BindGridView, which fetches the members again
 * and refreshes the counter labels.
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
    public partial class ManageUsers : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Page.IsPostBack == false)
            {
                // The name comes from the URL, so it is HTML-encoded before display.
                this.lbduty.Text = HttpUtility.HtmlEncode(Request.QueryString["name"]);
                BindGridView(true);
            }
        }

        private void BindGridView(bool reset)
        {
            DataSet ds;
            if (Request.QueryString["type"] == "role")
            {
                ds = WFClient.GlobalApplication.ToDataSet(typeof(WFUser), WFClient.GlobalApplication.GetUsersInRole(Request.QueryString["id"]));
            }
            else
            {
                ds = WFClient.GlobalApplication.ToDataSet(typeof(WFUser), WFClient.GlobalApplication.GetUsersinGroup(Request.QueryString["id"]));
            }
            gvList.DataSource = ds;
            gvList.DataBind();

            lbpagerecord.Text = gvList.PageSize.ToString();
            // The record count reads the first table, so ToDataSet must return a table even when
            // there are no members.
            lbrecord.Text = ds.Tables[0].Rows.Count.ToString();
            // PageCount is read after DataBind so it matches the new data: 23 members with a
            // PageSize of 10 give 3 pages.
            lballpage.Text = gvList.PageCount.ToString();
            lbcurpage.Text = (gvList.PageIndex + 1).ToString();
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
                gvList.PageIndex -= 1;
                BindGridView(false);
            }
        }

        protected void bnNext_Click(object sender, ImageClickEventArgs e)
        {
            if (gvList.PageIndex < gvList.PageCount - 1)
            {
                gvList.PageIndex += 1;
                BindGridView(false);
            }
        }

        protected void bnEnd_Click(object sender, ImageClickEventArgs e)
        {
            if (gvList.PageCount > 0)
            {
                gvList.PageIndex = gvList.PageCount - 1;
                BindGridView(false);
            }
        }

        protected void bngo_Click(object sender, ImageClickEventArgs e)
        {
            int page;
            // The box holds a one-based number and PageIndex is zero-based, so entering 3 sets
            // PageIndex 2. Non-numeric text, 0, or a number above PageCount changes nothing except
            // writing the current page back into the box.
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

        protected void gvList_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName == "DEL")
            {
                try
                {
                    if (Request.QueryString["type"] == "role")
                    {
                        // The role id from the URL goes first and the row's command argument, the
                        // user, goes second. An exception from either call is swallowed, and the
                        // grid is then not rebound.
                        WFClient.GlobalApplication.RemoveUserFromRole(Request.QueryString["id"], e.CommandArgument.ToString());
                    }
                    else
                    {
                        WFClient.GlobalApplication.RemoveUserFromGroup(Request.QueryString["id"], e.CommandArgument.ToString());
                    }
                    BindGridView(false);
                }
                catch
                {
                }
            }
        }

        protected void bnNew_Click(object sender, EventArgs e)
        {
            // Type and id are passed on so that Member.aspx adds users to this same role or group.
            Response.Redirect("Member.aspx?type=" + Request.QueryString["type"] + "&id=" + Request.QueryString["id"]);
        }

        protected void lbReturn_Click(object sender, EventArgs e)
        {
            if (Request.QueryString["type"] == "role")
            {
                Response.Redirect("RoleList.aspx");
            }
            else
            {
                Response.Redirect("GroupList.aspx");
            }
        }
    }
}
