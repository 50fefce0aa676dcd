/*
 * Starts a process instance from the process definition named by the "name" query-string value,
 * then opens that instance's view page. On first load the definition box is filled with that name.
 * The instance name box gets the name, the current user name and the local time, joined by
 * hyphens. Save passes these fields, the current user and department IDs and an empty entry array
 * to StartProcess.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using GalmeLix.BizPark.Basic;

namespace Console.Process
{
    public class StartProcess : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected TextBox txtProcdef;
        protected TextBox txtProcname;
        protected TextBox txtProcdisplayname;
        protected Label lbMessage;
        protected ImageButton bnSave;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                txtProcdef.Text = Request.QueryString["name"];
                txtProcname.Text = Request.QueryString["name"] + "-" + CookieManager.UserName + "-" + DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss");
            }
        }
        protected void bnSave_Click(object sender, ImageClickEventArgs e)
        {

            string procid = WFClient.GlobalApplication.StartProcess(txtProcdef.Text, txtProcname.Text, txtProcdisplayname.Text, CookieManager.UserID, CookieManager.Departmentid, new DictionaryEntry[0]);
            // Only a non-empty returned ID leads to the redirect; an empty one leaves the user on
            // this page with no message.
            if (procid != "")
            {
                Response.Redirect("../Process/ProcessView.aspx?piid=" + procid + "&name=" + txtProcdisplayname.Text);
            }
        }
    }
}
