/*
 * Lists the custom attributes of the item named by the "id" query-string value in a grid, and
 * shows the HTML-encoded "name" value in a label. Both are filled only on the first request, not
 * on postbacks.
 */
using System;
using System.Collections;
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
    public class Attributes : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected Label lbName;
        protected GridView gvList;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                lbName.Text = HttpUtility.HtmlEncode(Request.QueryString["name"]);
                BindGridView();
            }
        }

        private void BindGridView()
        {
            DictionaryEntry[] attributes = new DictionaryEntry[0];
            // Any exception from the lookup is swallowed. The grid then binds to the empty array
            // and shows no rows instead of failing the page.
            try
            {
                attributes = WFClient.GlobalApplication.GetCustomAttributes(Request.QueryString["id"]);
            }
            catch
            { }
            gvList.DataSource = attributes;
            gvList.DataBind();
        }
    }
}
