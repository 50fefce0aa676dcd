/*
 * Signs a user in. Changing the name box looks the user up and fills the department drop-down with
 * that user's departments. The login click looks the user up again, checks the password against
 * the stored value and records a login event. It then stores name, ID and the chosen department
 * through CookieManager and completes forms authentication. Unknown names and wrong passwords
 * produce a script alert instead.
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


namespace Console.login
{
    public class Login : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected TextBox txtName;
        protected HtmlInputPassword txtPsw;
        protected DropDownList ddlDepartment;
        protected ImageMap bnLogin;

        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected void bnLogin_Click(object sender, ImageMapEventArgs e)
        {
            WFUser user = WFClient.GlobalApplication.FindUser(this.txtName.Text);
            if (user == null)
                Response.Write("<script>alert('用户名不存在。');</script>");
            else
            {
                // The typed password is checked against the stored Psw value by CryptActor rather
                // than by direct comparison.
                if (CryptActor.VerifyPassword(this.txtPsw.Value, user.Psw))
                {
                    // The login event is logged with the client address and user agent before any
                    // cookie is written.
                    WFClient.GlobalApplication.AddEventTrack(user.Name, "login", Request.UserHostAddress, Request.UserAgent);

                    // Keeps the text before the first "(", e.g. "abc(xyz)" gives "abc"; a name
                    // without "(" is kept whole.
                    CookieManager.UserName = user.Name.Split('(')[0];
                    CookieManager.LoginName = user.LoginName;
                    CookieManager.UserID = user.ID;
                    // SelectedItem is null when the drop-down is empty, e.g. when no department
                    // lookup ran or the user has none; both department cookies are then set to
                    // empty strings.
                    if(this.ddlDepartment.SelectedItem!=null)
                    {
                        CookieManager.Departmentid = this.ddlDepartment.SelectedValue;
                        CookieManager.DepartmentName =this.ddlDepartment.SelectedItem.Text;
                    }
                    else
                    {
                        CookieManager.Departmentid="";
                        CookieManager.DepartmentName = "";
                    }
                    // The ticket name is the user ID, and false makes the authentication cookie
                    // non-persistent.
                    FormsAuthentication.RedirectFromLoginPage(user.ID, false);
                }
                else
                    Response.Write("<script>alert('密码不正确。');</script>");
            }
        }
        public void QueryDepartment()
        {
            // An unknown name leaves the drop-down untouched.
            WFUser user = WFClient.GlobalApplication.FindUser(this.txtName.Text);
            if (user == null)
                return;
            DataSet ds = WFClient.WFDataBaseApp.ToDataSet(typeof(WFDepartment), WFClient.WFOrganizationApp.GetDepartmentofUser(user.ID, true));//通过用户获得所有部门
            this.ddlDepartment.DataSource = ds;
            this.ddlDepartment.DataValueField = "BID";
            this.ddlDepartment.DataTextField = "NAME";
            this.ddlDepartment.DataBind();
        }
 
        protected void txtName_TextChanged(object sender, EventArgs e)
        {
            QueryDepartment();
        }
    }
}
