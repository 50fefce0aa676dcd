/*
 * Enables menu links according to the signed-in user's rights. The "administrator" login gets all
 * four organization and process links. Other users get them from their roles' CustomAttr1 values,
 * as saved by the role permission page.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using GalmeLix.BizPark.Basic;
using WF = GalmeLix.BizPark.Basic.WFClient;

namespace Console
{
    public partial class left : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {

                if (CookieManager.LoginName == "administrator")
                {
                    this.hlOrgan1.Enabled = true;
                    this.hlOrgan2.Enabled = true;
                    this.hlProcess1.Enabled = true;
                    this.hlProcess2.Enabled = true;
                }
                else
                {
                    IList roles= WF.GlobalApplication.GetRoleofUser(CookieManager.UserID);
                    // This loop only ever enables links, so one role with a right is enough. The
                    // check is a plain substring match, so "|organization|" and "|process|" each
                    // enable their pair of links.
                    foreach(WFRole role in roles)
                    {
                        if(role.CustomAttr1.Contains("organization"))
                        {
                            this.hlOrgan1.Enabled = true; this.hlOrgan2.Enabled = true;
                        }
                        if(role.CustomAttr1.Contains("process"))
                        {
                            this.hlProcess1.Enabled = true; this.hlProcess2.Enabled = true;
                        }
                    }
                }
            }
        }
    }
}
