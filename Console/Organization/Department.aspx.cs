/*
 * Maintains the department hierarchy. All departments are read once per bind and shown both in a
 * parent drop-down and in a tree built from PID-to-BID links. Roots carry PID "-1", the same value
 * as the blank first drop-down item. Selecting a tree node copies its name and parent into the
 * form, which the edit and delete buttons then act on. Each successful change rebinds everything,
 * and any failure shows a message in lbMessage.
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
    public class Department : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected MagicAjax.UI.Controls.AjaxPanel AjaxPanel1;
        protected LinkButton bnNew;
        protected LinkButton bnEdit;
        protected LinkButton bnDelete;
        protected TreeView tvList;
        protected TextBox txtName;
        protected DropDownList ddlParent;
        protected Label lbMessage;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                this.BindControl();
            }

            // This runs before postback click handlers, so a message set by a handler shows only
            // on the request that set it.
            this.lbMessage.Text = "";
        }

        //清空控件内容
        private void ClearControl()
        {
            this.txtName.Text = "";
        }
        //刷新绑定控件：下拉框和树控件
        private void BindControl()
        {
            try
            { 
                //查询所有部门
                DataSet ds = WFClient.GlobalApplication.Query(typeof(WFDepartment));

                //绑定部门下拉框
                this.ddlParent.DataSource = ds.Tables[0];
                this.ddlParent.DataTextField = "NAME";
                this.ddlParent.DataValueField = "BID";
                this.ddlParent.DataBind();
                // The blank item "-1" means "no parent". A department saved with it selected
                // becomes a root, because CreateTree starts from PID "-1".
                this.ddlParent.Items.Insert(0,new ListItem("","-1"));

                //绑定树
                this.tvList.Nodes.Clear();
                // Only rows reachable from PID "-1" through BID links appear. A row whose PID
                // names no shown department is left out.
                CreateTree(ds, this.tvList.Nodes, "-1");
                this.tvList.ExpandAll();

                this.ClearControl();
            }
            catch
            {
                this.lbMessage.Text = "取数据失败。";
            }
        }
        //生成树
        private void CreateTree(DataSet ds, TreeNodeCollection Nodes, string pid)
        {
            DataView dv = new DataView();
            dv.Table = ds.Tables[0];
            // Single quotes are doubled for the RowFilter string literal, e.g. pid "a'b" becomes
            // PID='a''b'. Each call filters the whole table again, and recursion goes one level
            // per generation of departments.
            dv.RowFilter = "PID='" + pid.Replace("'", "''") + "'";

            foreach (DataRowView dr in dv)
            {
                TreeNode node = new TreeNode();
                node.Value = dr["BID"].ToString();
                node.Text = dr["NAME"].ToString();
                Nodes.Add(node);

                ///迭代直接下级
                this.CreateTree(ds, node.ChildNodes, node.Value);
            }
        }
        //新建部门
        protected void bnNew_Click(object sender, EventArgs e)
        {
            try
            {
                //新建部门
                WFDepartment depart = new WFDepartment();
                depart.Name = this.txtName.Text;
                // The parent is the drop-down's BID, or "-1" for a top-level department.
                depart.PID  = this.ddlParent.SelectedValue;
                WFClient.GlobalApplication.AddDepartment(depart);
                this.BindControl();
            }
            catch
            {
                this.lbMessage.Text = "部门新增失败。";
            }
        }
        //编辑部门
        protected void bnEdit_Click(object sender, EventArgs e)
        {
            // With no node selected, SelectedNode is null; the resulting exception is caught and
            // shown as the update-failed message.
            try
            {
                //检查部门合法性
                if (this.tvList.SelectedNode.Value == this.ddlParent.SelectedValue)
                {
                    this.lbMessage.Text = "上级部门不能为本部门。";
                    return;
                }

                ///编辑部门
                WFDepartment depart = new WFDepartment();
                depart.ID   = this.tvList.SelectedNode.Value;
                depart.Name = this.txtName.Text;
                depart.PID  = this.ddlParent.SelectedValue;
                WFClient.GlobalApplication.EditDepartment(depart);
                this.BindControl();
            }
            catch (Exception)
            {
                this.lbMessage.Text = "部门更新失败。";
            }
        }
        //删除部门
        protected void bnDelete_Click(object sender, EventArgs e)
        {
            try
            {
                //检查部门合法性
                if (this.tvList.SelectedNode.ChildNodes.Count > 0)
                {
                    this.lbMessage.Text = "当前部门存在子部门，不能进行删除。";
                    return;
                }

                ///删除部门
                WFClient.GlobalApplication.RemoveDepartment(this.tvList.SelectedNode.Value);
                this.BindControl();
            }
            catch
            {
                this.lbMessage.Text = "部门删除失败。";
            }
        }

        protected void tvList_SelectedNodeChanged(object sender, EventArgs e)
        {
            this.txtName.Text = this.tvList.SelectedNode.Text;

            // A child node's parent value is the parent department's BID. A root has no parent
            // node, so the blank "-1" item is selected instead.
            if (this.tvList.SelectedNode.Parent != null)
            {
                this.ddlParent.SelectedValue = this.tvList.SelectedNode.Parent.Value;
            }
            else
            {
                this.ddlParent.SelectedValue = "-1";
            }
        }
    }
}
