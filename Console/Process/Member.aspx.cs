/*
 * Lets the operator pick a department from a tree and add its members to the role or group named
 * by the "type" and "id" query values. The tree is built once on the first request from all
 * departments, nested by parent ID. Selecting a node or paging rebinds the grid with that
 * department's members, and a row's "ASSIGN" command adds that user. The return link passes type
 * and id back to ManageUsers.aspx.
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

namespace Console.Process
{
    public partial class Member : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Page.IsPostBack == false)
            {
                BindTreeView();
            }
        }

        private void BindTreeView()
        {
            try
            {
                DataSet ds = WFClient.GlobalApplication.Query(typeof(WFDepartment));
                // Clearing first means a rebuild never duplicates nodes. Any exception while
                // querying or building is swallowed and leaves the tree empty or partly built.
                tvList.Nodes.Clear();
                // "-1" is the parent ID of top-level departments, so the recursion starts from
                // them.
                CreateTree(ds, tvList.Nodes, "-1");
                tvList.ExpandAll();
            }
            catch { }
        }

        private void CreateTree(DataSet ds, TreeNodeCollection Nodes, string pid)
        {
            DataView dv = new DataView();
            dv.Table = ds.Tables[0];
            // Selects the rows whose PID equals the given parent. For example, a row with BID "7"
            // and PID "-1" becomes a root node, and rows with PID "7" become its children.
            dv.RowFilter = "PID='" + pid + "'";
            TreeNode tn;
            foreach (DataRowView drv in dv)
            {
                tn = new TreeNode();
                tn.Value = drv["BID"].ToString();
                tn.Text = drv["NAME"].ToString();
                Nodes.Add(tn);
                // Recursion uses the new node's BID as the next parent ID, so each level of the
                // tree needs one more call.
                CreateTree(ds, tn.ChildNodes, tn.Value);
            }
        }

        /// <summary>
        /// 绑定GridView数据集
        /// </summary>
        /// <param name="reset"></param>
        private void BindGridView(bool reset)
        {
            DataSet ds;
            DataView dv=new DataView();
            // With no node selected, the view has no table, so the grid binds empty and the count
            // shows 0.
            if (tvList.SelectedNode != null)
            {
                // Members of the selected department are fetched on each bind, passing false as
                // the second argument.
                ds = WFClient.GlobalApplication.ToDataSet(typeof(WFUser), WFClient.GlobalApplication.GetMemberInDepartment(tvList.SelectedValue,false));
                dv.Table = ds.Tables[0];
            }
            gvList.DataSource = dv;
            gvList.DataBind();

            lbpagerecord.Text = gvList.PageSize.ToString();
            // dv.Count gives the number of members, which is 0 when no department is selected.
            lbrecord.Text = dv.Count.ToString();
            lballpage.Text = gvList.PageCount.ToString();
            lbcurpage.Text = (gvList.PageIndex + 1).ToString();
        }


        protected void gvList_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName == "ASSIGN")
            {
                try
                {
                    if (Request.QueryString["type"] == "role")
                    {
                        // The query-string id comes first and the row's user comes second. The
                        // grid is not rebound afterward; only lbTask reports the result.
                        WFClient.GlobalApplication.AddUserToRole(Request.QueryString["id"], e.CommandArgument.ToString());
                    }
                    else
                    {
                        WFClient.GlobalApplication.AddUserToGroup(Request.QueryString["id"], e.CommandArgument.ToString());
                    }
                    lbTask.Text = "添加成功。";
                }
                catch
                {
                    // Any exception from either add call ends here and shows the failure text.
                    lbTask.Text = "添加失败。";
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
            // A value of 3 sets PageIndex to 2. Text that is not a number, or a number outside 1
            // to PageCount, restores the current page number in the box.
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

        /// <summary>
        /// The selected node persists across postbacks, so the paging handlers keep listing the
        /// same department.
        /// </summary>
        protected void tvList_SelectedNodeChanged(object sender, EventArgs e)
        {
            BindGridView(true);
        }
        protected void lbReturn_Click(object sender, EventArgs e)
        {
            Response.Redirect("ManageUsers.aspx?id=" + Request.QueryString["id"] + "&type=" + Request.QueryString["type"]);
        }
    }
}
