/*
 * Edits the permission settings of one role, identified by the "id" query string. On first load it
 * fills the process list with active process definitions and ticks checkboxes from the role's
 * three custom attributes. Saving rebuilds those attributes from the checkboxes and writes the
 * role back. Each attribute holds pipe-delimited values, so the Contains checks on load and the
 * string builders on save must keep the same format.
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
using WF = GalmeLix.BizPark.Basic.WFClient;

namespace Console.Organization
{
    public partial class Power : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                WFProcessDefinition proDef = new WFProcessDefinition();
                proDef.State = DefinitionStates.Active;

                // Queries definitions that match the example object on its State property only, so
                // the list holds active definitions, each shown and keyed by Name.
                DataSet ds = WF.GlobalApplication.Query(proDef, new string[] { "State" });
                this.cbProcessPower.DataSource = ds;
                this.cbProcessPower.DataTextField = "Name";
                this.cbProcessPower.DataValueField = "Name";
                this.cbProcessPower.DataBind();

                WFRole role = WF.GlobalApplication.GetRole(Request.QueryString["id"]);
                // Permissions are restored only when CustomAttr1 has content; a role never saved
                // here leaves every box unticked.
                if (!string.IsNullOrEmpty(role.CustomAttr1))
                {
                    if (role.CustomAttr1.Contains("|organization|"))
                    {
                        this.cbOrganization.Checked = true;
                    }
                    if (role.CustomAttr1.Contains("|process|"))
                    {
                        this.cbProcess.Checked = true;
                    }

                    foreach (ListItem item in this.cbUserPower.Items)
                    {
                        // Wrapping the value in pipes matches whole entries only: with "|ab|c|",
                        // item "a" is not selected even though "ab" contains it.
                        if(role.CustomAttr2.Contains("|"+item.Value+"|"))
                        {
                            item.Selected = true;
                        }
                    }

                    foreach (ListItem item in this.cbProcessPower.Items)
                    {
                        if (role.CustomAttr3.Contains("|" + item.Value + "|"))
                        {
                            item.Selected = true;
                        }
                    }
                }
            }
        }

        protected void bnClose_Click(object sender, ImageClickEventArgs e)
        {
            Response.Redirect("RoleList.aspx");
        }

        protected void bnSave_Click(object sender, ImageClickEventArgs e)
        {
            WFRole role = WF.GlobalApplication.GetRole(Request.QueryString["id"]);

            // CustomAttr1 becomes "|organization|process|" with both boxes ticked,
            // "|organization||" or "||process|" with one, and "|||" with none.
            string custom = "|";
            custom+= cbOrganization.Checked ?"organization|":"|";
            custom += cbProcess.Checked ? "process|" : "|";
            role.CustomAttr1 = custom;

            custom = "|";
            // Each selected value is appended followed by a pipe, so picking X and Y gives "|X|Y|"
            // and picking none gives "|".
            for (int i = 0; i < this.cbUserPower.Items.Count; i++)
            {
                if (this.cbUserPower.Items[i].Selected)
                {
                    custom +=this.cbUserPower.Items[i].Value+"|";
                }
            }
            role.CustomAttr2 = custom;

            custom = "|";
            for (int i = 0; i < this.cbProcessPower.Items.Count; i++)
            {
                if (this.cbProcessPower.Items[i].Selected)
                {
                    custom += this.cbProcessPower.Items[i].Value + "|";
                }
            }
            role.CustomAttr3 = custom;

            // A result above zero is treated as success and shows the saved message; zero or less
            // shows the failure message.
            int ret = WF.GlobalApplication.Update(role);
            if (ret > 0)
            {
                this.lbMes.Text = "权限已成功保存";
            }
            else
            {
                this.lbMes.Text = "权限保存失败";
            }
        }
    }
}
