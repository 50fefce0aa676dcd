/*
 * Lets a user browse a department tree, list the users of the selected department in a paged grid,
 * and go to EditProxy.aspx for one of them. On the first request the tree is built from a
 * department query and the grid is bound. Selecting a node rebinds the grid. The first, previous,
 * next, last and go buttons change gvList.PageIndex and then rebind. Every bind also refreshes the
 * page-size, record-count, page-count and current-page labels from the grid.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using GalmeLix.BizPark;
using GalmeLix.BizPark.Basic;

namespace Console.Process
{
    public class Proxy : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected MagicAjax.UI.Controls.AjaxPanel AjaxPanel1;
        protected TreeView tvList;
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
                BindTreeView();
                BindGridView(true);
            }
        }
        private void BindTreeView()
        {
            // Any exception from the query or from building the tree is swallowed, so the page
            // still renders with whatever nodes were added.
            try
            {
                DataSet ds =WFClient.GlobalApplication.Query(typeof(WFDepartment));
                tvList.Nodes.Clear();
                // Top-level departments are the rows whose PID is "-1".
                CreateTree(ds, tvList.Nodes, "-1");

                tvList.ExpandAll();
            }
            catch
            { }

        }
        /// <summary>
        /// 生成树的方法
        /// </summary>
        /// <param name="ds"></param>
        /// <param name="Nodes"></param>
        /// <param name="pid"></param>
        private void CreateTree(DataSet ds, TreeNodeCollection Nodes, string pid)
        {
            // Each row whose PID equals pid becomes a node with BID as its value and NAME as its
            // text. The method then recurses with that BID as the new parent, so tree depth
            // follows the PID chain. For example, rows (BID 1, PID -1) and (BID 5, PID 1) give
            // root node 1 with child 5.
            DataView _dataview = new DataView();
            _dataview.Table = ds.Tables[0];
            _dataview.RowFilter = "PID='" + pid + "'";
            TreeNode _tmpNode;

            foreach (DataRowView dr in _dataview)
            {
                _tmpNode = new TreeNode();
                _tmpNode.Value = dr["BID"].ToString();


                _tmpNode.Text =dr["NAME"].ToString();
                Nodes.Add(_tmpNode);
                //递归调用
                CreateTree(ds, _tmpNode.ChildNodes, _tmpNode.Value);
            }
        }

        /// <summary>
        /// 绑定GridView
        /// </summary>
        /// <param name="reset">是否返回第一页</param>
        private void BindGridView(bool reset)
        {
            DataSet ds;
            DataView dv = new DataView();

            // With no department selected, the grid binds to an empty DataView and the labels show
            // 0 records.
            if (tvList.SelectedNode != null)
            {
                // The members of the selected department, looked up by the node's BID value, are
                // turned into a DataSet of WFUser rows.
                ds = WFClient.GlobalApplication.ToDataSet(typeof(WFUser),
                    WFClient.GlobalApplication.GetMemberInDepartment(tvList.SelectedValue,false));
                dv.Table = ds.Tables[0];
            }

            gvList.DataSource = dv;
            gvList.DataBind();

            // The labels are read after DataBind because PageCount comes from the bound source.
            // For example, 23 records with a page size of 10 give 3 pages.
            lbpagerecord.Text = gvList.PageSize.ToString();
            lbrecord.Text = dv.Count.ToString();
            lballpage.Text = gvList.PageCount.ToString();
            lbcurpage.Text = (gvList.PageIndex + 1).ToString();
        }

        protected void gvList_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName == "ASSIGN")
            {
                //此时e.CommandArgument为要操作的Id，数据类型为Object
                Response.Redirect("EditProxy.aspx?user=" + e.CommandArgument.ToString());
            }
            
        }
        protected void bnFirst_Click(object sender, ImageClickEventArgs e)
        {
            gvList.PageIndex = 0;
            BindGridView(false);
        }
        protected void bnProv_Click(object sender, ImageClickEventArgs e)
        {
            // Nothing happens on the first page, so the index never goes below 0.
            if (gvList.PageIndex > 0)
            {
                gvList.PageIndex -= 1;
                BindGridView(false);
            }
        }
        protected void bnNext_Click(object sender, ImageClickEventArgs e)
        {
            // Moves forward only while not on the last page. With PageCount 3, index 2 stays put.
            if (gvList.PageIndex < gvList.PageCount - 1)
            {
                gvList.PageIndex += 1;
                BindGridView(false);
            }
        }
        protected void bnEnd_Click(object sender, ImageClickEventArgs e)
        {
            // PageCount is 0 when the grid is empty, and this guard stops the index from being set
            // to -1.
            if (gvList.PageCount > 0)
            {
                gvList.PageIndex = gvList.PageCount - 1;
                BindGridView(false);
            }
        }
        protected void bngo_Click(object sender, ImageClickEventArgs e)
        {
            int page;
            // The text box holds a 1-based page number, so "2" selects index 1. Text that is not a
            // number, or is out of range, is replaced by the current page number.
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
        protected void tvList_SelectedNodeChanged(object sender, EventArgs e)
        {
            BindGridView(true);
        }
    }
}
