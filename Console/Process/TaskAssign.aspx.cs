/*
 * Lets the user pick a member for assigning or reassigning a task. A department tree is built from
 * the flat department table, selecting a node lists that department's members, and a row command
 * sends the chosen member to the workflow client. The cmd query parameter picks reassignment or
 * sub-task creation, id names the task, and name is only shown in a label. Success redirects to
 * Task.aspx, while failure shows an alert and stays on the page.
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
using MagicAjax;

namespace Console.Process
{
public class AssignTask : System.Web.UI.Page
{
    protected HtmlForm form1;
    protected MagicAjax.UI.Controls.AjaxPanel AjaxPanel1;
    protected Label lbTask;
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
        if (!Page.IsPostBack)
        {
            // The name comes from the query string, so it is HTML-encoded before being shown.
            lbTask.Text = HttpUtility.HtmlEncode(Request.QueryString["name"]);
            BindTreeView();
        }
    }
    #region 目录树
    private void BindTreeView()
    {
        try
        {
            DataSet ds = WFClient.GlobalApplication.Query(typeof(WFDepartment));
            tvList.Nodes.Clear();
            CreateTree(ds, tvList.Nodes, "-1");
            tvList.ExpandAll();
        }
        catch (Exception)
        {
        }
    }
    /// <summary>
    /// Adds under Nodes one node for each department whose PID equals pid, then recurses with that
    /// node's BID as the next pid. For example, rows with BID 1/PID -1 and BID 2/PID 1 give root 1
    /// with child 2.
    /// </summary>
    private void CreateTree(DataSet ds,TreeNodeCollection Nodes, string pid)
    {
        DataView dv = new DataView();
        dv.Table = ds.Tables[0];
        dv.RowFilter = "PID='" + pid + "'";
        foreach (DataRowView row in dv)
        {
            TreeNode node = new TreeNode();
            node.Value = row["BID"].ToString();
            node.Text = row["NAME"].ToString();
            Nodes.Add(node);
            CreateTree(ds, node.ChildNodes, node.Value);
        }
    }
    #endregion
    #region 用户列表
    /// <summary>
    /// With no tree node selected, every user is listed; otherwise the members of the selected
    /// department, fetched with true as the second argument, are converted to a DataSet.
    /// </summary>
    private void BindGridView(bool reset)
    {
        DataSet ds ;
        if (tvList.SelectedNode == null)
        {
            ds = WFClient.GlobalApplication.Query(typeof(WFUser));
        }
        else
        {
            ds = WFClient.GlobalApplication.ToDataSet(typeof(WFUser), WFClient.GlobalApplication.GetMemberInDepartment(tvList.SelectedValue, true));
        }
        gvList.DataSource = ds;
        gvList.DataBind();
        lbpagerecord.Text = gvList.PageSize.ToString();
        lbrecord.Text = ds.Tables[0].Rows.Count.ToString();
        lballpage.Text = gvList.PageCount.ToString();
        lbcurpage.Text = (gvList.PageIndex + 1).ToString();
    }

    protected void gvList_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        // 选择
        if (e.CommandName == "ASSIGN")
        {
            try
            {
                // The selected department and the row's CommandArgument go to the call. A cmd
                // other than reassign or assign makes no call but still redirects.
                if (Request.QueryString["cmd"] == "reassign")
                {
                    WFClient.GlobalApplication.ReassignTask(Request.QueryString["id"], tvList.SelectedValue,
                        e.CommandArgument.ToString());
                }
                else if (Request.QueryString["cmd"] == "assign")
                {
                    WFClient.GlobalApplication.CreateSubTask(Request.QueryString["id"], tvList.SelectedValue,
                        e.CommandArgument.ToString(), "");
                }
            }
            catch (Exception)
            {
                // After the alert is written, return skips the redirect so the page stays in
                // place.
                Response.Write("<script>alert('指派失败。');</script>");
                return;
            }
            // The redirect sits outside the try, so the exception Response.Redirect raises to end
            // the request is not caught by the catch above.
            Response.Redirect("Task.aspx");
        }
    }
    #endregion
    #region GridView分页
    protected void bnFirst_Click(object sender, ImageClickEventArgs e)
    {
        gvList.PageIndex = 0;
        BindGridView(false);
    }
    protected void bnProv_Click(object sender, ImageClickEventArgs e)
    {
        // Like the other paging handlers, this keeps PageIndex within 0 to PageCount - 1.
        if (gvList.PageIndex > 0)
        {
            gvList.PageIndex = gvList.PageIndex - 1;
            BindGridView(false);
        }
    }
    protected void bnNext_Click(object sender, ImageClickEventArgs e)
    {
        if (gvList.PageIndex < gvList.PageCount - 1)
        {
            gvList.PageIndex = gvList.PageIndex + 1;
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
        // Input that is not a number, or falls outside 1 to PageCount, is replaced by the current
        // page number.
        if (int.TryParse(txtPage.Value, out page) && page > 0 && page <= gvList.PageCount)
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
       // Each change of department rebinds the grid with that department's members.
       BindGridView(true);
    }

    #endregion

}
}
