/*
 * Manages users through a department tree, a paged user grid and one edit panel (pnView). The grid
 * shows either a name search over all users or the members of the department picked in the tree.
 * Row commands fill the panel for editing or for adding a part-time post, or they delete, unbind
 * or reset a user. Between postbacks the panel's mode lives in three labels: lbID holds the user,
 * lbParttime the part-time flag and lbDepartment the department id. bnSave_Click reads these
 * labels to choose between adding, adding part-time and editing.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using GalmeLix.BizPark;
using GalmeLix.BizPark.Basic;

// 组织机构－用户，绑定用户列表
namespace Console.Organization
{
    /// <summary>
    /// Manages users: browse by department or search by name, and add, edit, add part-time, unbind,
    /// delete or reset the password.
    /// </summary>
    public class UserList : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected MagicAjax.UI.Controls.AjaxPanel AjaxPanel1;
        protected TextBox txtQueryName;
        protected ImageButton imgQuery;
        protected LinkButton bnNew;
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
        protected Panel pnView;
        protected TextBox txtLoginName;
        protected Label lbID;
        protected Label lbParttime;
        protected TextBox txtName;
        protected TextBox txtDepartment;
        protected Label lbDepartment;
        protected DropDownList ddlDuty;
        protected TextBox txtPhone;
        protected TextBox txtEmail;
        protected DropDownList ddlRelateuser;
        protected Label lbMessage;
        protected ImageButton bnSave;
        protected ImageButton bnClose;

        /// <summary>
        /// The data is loaded only on the first request; on postbacks the controls keep their items
        /// from view state and are rebound only by the handlers below.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {          
            if (!this.Page.IsPostBack)
            {
                // On the first load there is no search text and no selected node, so the grid
                // binds to an empty view and the counts show 0.
                BindTreeView();
                BindGridView(true);
                BindDuty();
            }
        }
        private void BindTreeView()
        {
            try
            {
                // All departments are read at once; if the query or tree building throws, the
                // empty catch leaves an empty tree.
                DataSet ds = WFClient.GlobalApplication.Query(typeof(GalmeLix.BizPark.Basic.WFDepartment));
                tvList.Nodes.Clear();
                // Rows whose PID is "-1" become root nodes, and CreateTree adds their descendants
                // by recursion.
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
            // Each call filters the whole table for children of pid and then recurses with each
            // child's BID, so rows A (PID -1) and B (PID A) give root A with B under it. A row
            // whose PID is neither "-1" nor an existing BID never appears.
            DataView _dataview = new DataView();
            _dataview.Table = ds.Tables[0];
            _dataview.RowFilter = "PID='" + pid + "'";
            TreeNode _tmpNode;

            foreach (DataRowView dr in _dataview)
            {
                _tmpNode = new TreeNode();
                _tmpNode.Value = dr["BID"].ToString();
                _tmpNode.Text = dr["NAME"].ToString();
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
            // The view starts with no table, so if neither branch below sets one, the grid binds
            // to zero rows.
            DataView dv = new DataView();
            //判断查询的种类
            if (this.txtQueryName.Text != "")
            {

                // A name search ignores the tree selection and filters every user.
                ds = WFClient.GlobalApplication.Query(typeof(WFUser));
                dv.Table = ds.Tables[0];
                if (this.txtQueryName.Text != "")
                {
                    // Single quotes are doubled to keep the LIKE filter valid, but * and % typed
                    // by the user still act as wildcards.
                    dv.RowFilter = "name like '%" + this.txtQueryName.Text.Replace("'", "''") + "%'";
                }
            }
            else
            {
                if (tvList.SelectedNode != null)
                {
                    // The selected department's member list is turned into a WFUser DataSet for
                    // binding.
                    ds = WFClient.GlobalApplication.ToDataSet(typeof(WFUser),
                        WFClient.GlobalApplication.GetMemberInDepartment(tvList.SelectedValue,true));
                    dv.Table = ds.Tables[0];
                }
            }

            gvList.DataSource = dv;
            gvList.DataBind();

            // For example, 23 rows with a PageSize of 10 show 23 records and 3 pages, and the
            // current page shows PageIndex plus one.
            lbpagerecord.Text = gvList.PageSize.ToString();
            lbrecord.Text = dv.Count.ToString();
            lballpage.Text = gvList.PageCount.ToString();
            lbcurpage.Text = (gvList.PageIndex + 1).ToString();
        }

        private void BindDuty()
        {
            // The duty list shows NAME and keeps BID as the value; bnSave_Click needs a selected
            // value before it writes anything.
            DataSet ds = WFClient.GlobalApplication.Query(typeof(WFDuty));
            ddlDuty.DataSource = ds;
            ddlDuty.DataTextField = "NAME";
            ddlDuty.DataValueField = "BID";
            ddlDuty.DataBind();
        }

        private void BindReleaseuser(string departmentid)
        {
            // The related-user list is rebuilt from the given department's members, and Save reads
            // its SelectedValue as the related user.
            DataSet ds = WFClient.GlobalApplication.ToDataSet(typeof(WFUser),
                    WFClient.GlobalApplication.GetMemberInDepartment(departmentid,false));
            ddlRelateuser.DataSource = ds;
            ddlRelateuser.DataTextField = "NAME";
            ddlRelateuser.DataValueField = "BID";
            ddlRelateuser.DataBind();
        }

        protected void gvList_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            // In every branch CommandArgument holds the row user's id, which is passed to FindUser
            // and matched against BID.
            if (e.CommandName == "DEL")
            {
                try
                {
                    // A failed delete is swallowed and the grid is not rebound.
                    WFClient.GlobalApplication.RemoveUser(e.CommandArgument.ToString());
                    this.BindGridView(true);
                }
                catch
                { }

            }
            //修改
            else if (e.CommandName == "EDT")
            {
                try
                {
                    lbMessage.Text = "";
                    // A non-empty lbID makes Save update this existing user instead of adding one.
                    lbID.Text = e.CommandArgument.ToString();
                    WFUser bpUser = WFClient.GlobalApplication.FindUser(lbID.Text);
                    txtLoginName.Text = bpUser.LoginName;
                    txtName.Text = bpUser.Name;
                    // On this form CustomAttr1 holds the phone and CustomAttr2 the email, and Save
                    // writes them back to the same attributes.
                    txtPhone.Text = bpUser.CustomAttr1;
                    txtEmail.Text = bpUser.CustomAttr2;
                    pnView.Visible = true;
                    // "false" marks the panel as editing the user's main post; bnSave_Click reads
                    // this flag.
                    lbParttime.Text = "false";
                    // The relation object serves as a query example, and Load matches only the
                    // Userid and Parttime fields named in the array.
                    WFDepartDutyRelation reList = new WFDepartDutyRelation();
                    reList.Userid = bpUser.ID;
                    reList.Parttime = false;
                    // Loads the user's main (non-part-time) department and duty relation, and only
                    // the first match fills the form.
                    IList list = WFClient.GlobalApplication.Load(reList, new string[] { "Userid", "Parttime" }, true);
                    if (list.Count > 0)
                    {
                        reList = list[0] as WFDepartDutyRelation;
                        // A duty id missing from ddlDuty makes this assignment throw, and the
                        // catch below then hides the panel.
                        this.ddlDuty.SelectedValue = reList.Dutyid;
                        // The department is looked up only when it differs from the one already
                        // held in lbDepartment.
                        if (lbDepartment.Text != reList.Departmentid)
                        {
                            WFDepartment dpt = WFClient.GlobalApplication.GetDepartment(reList.Departmentid);
                            this.txtDepartment.Text = dpt.Name;
                            this.lbDepartment.Text = dpt.ID;
                        }
                        // The list is rebuilt for the relation's department before the related
                        // user is selected in it.
                        BindReleaseuser(reList.Departmentid);
                        // A related user no longer in the list is not selected; the list keeps
                        // its first entry.
                        if (this.ddlRelateuser.Items.FindByValue(reList.RelateUserid) != null)
                            this.ddlRelateuser.SelectedValue = reList.RelateUserid;
                    }
                }
                catch
                {
                    // A failed lookup closes the panel, so no other user's values can be saved
                    // under this lbID.
                    pnView.Visible = false;
                }
            }
            //解绑
            else if (e.CommandName == "REMOVE")
            {
                // The department comes from the tree selection, even when the grid is showing
                // name-search results.
                WFClient.GlobalApplication.RemoveUserFromDepartment(this.tvList.SelectedValue, e.CommandArgument.ToString());
                this.BindGridView(true);
            }
            //重设密码
            else if (e.CommandName == "RESETPSW")
            {
                // Writes straight to BP_USER, and the id's single quotes are doubled so that it
                // stays inside the SQL string literal.
                WFClient.GlobalApplication.ExecuteNonQuery("update BP_USER set PSW='' where BID='" + e.CommandArgument.ToString().Replace("'", "''") + "'");
            }
            else if (e.CommandName == "ADD")
            {
                try
                {
                    lbMessage.Text = "";
                    // lbID keeps the existing user's id, so with lbParttime set to "true" Save
                    // adds a relation instead of a user.
                    lbID.Text = e.CommandArgument.ToString();
                    WFUser bpUser = WFClient.GlobalApplication.FindUser(lbID.Text);
                    txtLoginName.Text = bpUser.LoginName;
                    // Keeps only the text before the first '(' in the display name.
                    txtName.Text = bpUser.Name.Split('(')[0];
                    txtPhone.Text = bpUser.CustomAttr1;
                    pnView.Visible = true;
                    // "true" makes Save add a part-time relation for this existing user instead of
                    // editing them.
                    lbParttime.Text = "true";
                    // With no department chosen yet, the related-user list is filled later, when a
                    // tree node is picked.
                    if (lbDepartment.Text != "")
                    {
                        BindReleaseuser(lbDepartment.Text);
                    }
                }
                catch
                {
                    pnView.Visible = false;
                }
            }
        }
        protected void bnFirst_Click(object sender, ImageClickEventArgs e)
        {
            // Each paging handler changes PageIndex first and then rebinds, so that the labels
            // reflect the new page.
            gvList.PageIndex = 0;
            BindGridView(false);
        }
        protected void bnProv_Click(object sender, ImageClickEventArgs e)
        {
            // The guards keep PageIndex in range; with 3 pages and PageIndex 2, Next does nothing.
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
            // With zero pages, PageCount - 1 would be -1, so the guard leaves PageIndex alone.
            if (gvList.PageCount > 0)
            {
                gvList.PageIndex = gvList.PageCount - 1;
                BindGridView(false);
            }
        }
        protected void bngo_Click(object sender, ImageClickEventArgs e)
        {
            int page;
            // For example, typing "4" with 3 pages fails the range check, and the box is set back
            // to the current page number.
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
            // Choosing a department clears the name search, so the grid shows that department
            // again.
            this.txtDepartment.Text = this.tvList.SelectedNode.Text;
            // lbDepartment holds the department id that bnSave_Click and BindReleaseuser use.
            this.lbDepartment.Text = this.tvList.SelectedNode.Value;

            this.txtQueryName.Text = "";
            // While the edit panel is open, the click only changes the department and related-user
            // list for the form.
            if (pnView.Visible)
            {
                BindReleaseuser(lbDepartment.Text);
            }
            else
            {
                // The grid starts again from the newly selected department.
                BindGridView(true);
            }
        }
        protected void bnNew_Click(object sender, EventArgs e)
        {
            pnView.Visible = true;
            lbParttime.Text = "false";
            // Clearing lbID makes Save add a new user; lbDepartment and the duty selection are
            // kept from before.
            this.lbID.Text = "";
            this.txtLoginName.Text = "";
            this.txtName.Text = "";
            this.txtPhone.Text = "";
            this.txtEmail.Text = "";
            lbMessage.Text = "";
            if (lbDepartment.Text != "")
            {
                BindReleaseuser(lbDepartment.Text);
            }
        }
        protected void bnSave_Click(object sender, ImageClickEventArgs e)
        {
            // A department and a duty are required before anything is written.
            if (lbDepartment.Text == "" || string.IsNullOrEmpty(ddlDuty.SelectedValue))
            {
                lbMessage.Text = "请选择部门和职务。";
                return;
            }
            WFUser user = new WFUser();
            user.Name = this.txtName.Text;
            user.CustomAttr1 = this.txtPhone.Text;
            user.CustomAttr2 = this.txtEmail.Text;
            user.LoginName = this.txtLoginName.Text;
            
            try
            {
                // An empty lbID means a new user; user.ID, given when it was made, is kept in lbID
                // so that a second save edits this user.
                if (this.lbID.Text == "")
                {
                    WFClient.GlobalApplication.AddUser(user);
                    this.lbID.Text = user.ID;
                    // An empty SelectedValue means no related user was chosen, since the list may
                    // have no items.
                    string relateUserID = ddlRelateuser.SelectedValue;
                    if (string.IsNullOrEmpty(relateUserID))
                    {
                        // With no related user chosen, the new user is related to themselves.
                        relateUserID = user.ID;
                    }
                    // The new user's main post is added with the part-time flag false.
                    WFClient.GlobalApplication.AddUserToDepartDuty(
                        lbDepartment.Text, ddlDuty.SelectedValue, user.ID,
                        relateUserID,false);
                }
                else
                {
                    //兼职
                    if (lbParttime.Text == "true")
                    {
                        // This adds a further relation for the same user, passing the selected
                        // related user as it stands, with no fallback to the user's own id.
                        WFClient.GlobalApplication.AddUserToDepartDuty(
                            lbDepartment.Text, ddlDuty.SelectedValue, lbID.Text,
                            ddlRelateuser.SelectedValue, true);
                    }
                    //修改
                    else
                    {
                        // Editing the main post updates every non-part-time relation with the form
                        // values, or creates one if none exists.
                        user.ID = this.lbID.Text;
                        // The user's own fields are updated before their relations are touched.
                        WFClient.GlobalApplication.EditUser(user);
                        
                        WFDepartDutyRelation reList = new WFDepartDutyRelation();
                        reList.Userid = user.ID;
                        reList.Parttime = false;
                        IList list = WFClient.GlobalApplication.Load(reList, new string[] { "Userid", "Parttime" }, true);
                        if (list.Count > 0)
                        {
                            // Every main-post relation gets the same department, duty and related
                            // user from the form.
                            for (int i = 0; i < list.Count; i++)
                            {
                                reList = list[i] as WFDepartDutyRelation;
                                reList.RelateUserid = ddlRelateuser.SelectedValue;
                                reList.Dutyid = ddlDuty.SelectedValue;
                                reList.Departmentid = lbDepartment.Text;
                                WFClient.GlobalApplication.Update(reList);
                            }
                        }
                        else
                        {
                            // A user with no main-post relation gets one here, so the edit always
                            // ends with at least one.
                            WFClient.GlobalApplication.AddUserToDepartDuty(
                            lbDepartment.Text, ddlDuty.SelectedValue, user.ID,
                            ddlRelateuser.SelectedValue,false);
                        }
                    }
                }
                // The success message is reached only if no earlier call threw.
                this.lbMessage.Text = "保存成功。";
            }
            catch
            {
                // Any failure at any step shows the same message, and steps already done are not
                // rolled back.
                this.lbMessage.Text = "保存失败。";
            }
        }
        protected void bnClose_Click(object sender, ImageClickEventArgs e)
        {
            // Closing the panel keeps lbID and lbDepartment, and the grid is rebound at its
            // current page.
            pnView.Visible = false;
            this.BindGridView(false);
        }
        protected void imgQuery_Click(object sender, ImageClickEventArgs e)
        {
            // A new search rebinds the grid, with the name filter taking the place of the
            // department view.
            this.BindGridView(true);
        }
    }
}
