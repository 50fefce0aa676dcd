/*
 * Fills the header with the user name from CookieManager and today's server date in a
 * year-month-day format with Chinese markers, on every request.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using GalmeLix.BizPark.Basic;

namespace Console
{
    public partial class top : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            lbUser.Text = CookieManager.UserName;
            lbDate.Text = "日期：" + System.DateTime.Now.ToString("yyyy年MM月dd日 ");
        }
    }
}
