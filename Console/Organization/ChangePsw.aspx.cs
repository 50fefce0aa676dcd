/*
 * Changes the signed-in user's password: the save handler checks that both new-password boxes
 * agree, then passes the user name and the old and new passwords to the workflow client, and
 * reports the outcome in lbMessage.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using GalmeLix.BizPark.Basic;

namespace Console.Organization
{
public class ChangePsw : System.Web.UI.Page
{
    protected HtmlForm form1;
    protected MagicAjax.UI.Controls.AjaxPanel AjaxPanel1;
    protected TextBox txtoldpsw;
    protected TextBox txtnewpsw;
    protected TextBox txtpsw;
    protected Label lbMessage;
    protected ImageButton bnSave;

    protected void Page_Load(object sender, EventArgs e)
    {
    }
    protected void bnSave_Click(object sender, ImageClickEventArgs e)
    {
        // A mismatch stops here, so the server call is made only when both boxes hold the same
        // text.
        if (txtpsw.Text != txtnewpsw.Text)
        {
            lbMessage.Text = "新密码不一致。";
        }
        else if (WFClient.GlobalApplication.ChangePsw(Page.User.Identity.Name, txtoldpsw.Text, txtpsw.Text))
        {
            lbMessage.Text="新的密码已生效。";
        }
        else
        {
            lbMessage.Text = "密码修改失败。";
        }
    }
}
}
