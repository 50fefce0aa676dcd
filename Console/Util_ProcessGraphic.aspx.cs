/*
 * Streams a workflow diagram image as the response body: for a process instance when "piid" is
 * given, otherwise for the process definition given by "pid".
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using GalmeLix.BizPark.Basic;

public partial class Util_ProcessGraphic : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            WFGraphic graphic;
            if (Request.QueryString["piid"] != null)
            {
                graphic = WFClient.GlobalApplication.GetProcessGraphic(Request.QueryString["piid"]);
            }
            else
            {
                graphic = WFClient.GlobalApplication.GetProDefGraphic(Request.QueryString["pid"]);
            }
            // When no graphic comes back nothing is written and the page renders as usual.
            if(graphic==null)
                return;
            Response.BinaryWrite(graphic.Image);
        }
    }
}
