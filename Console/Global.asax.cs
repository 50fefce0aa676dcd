/*
 * At application start, creates the shared workflow client that the pages reach through
 * WF.GlobalApplication and related members. It connects using the "IP" and "Port" app settings.
 * The other application and session event handlers are empty.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.SessionState;
using System.Web.UI.WebControls.WebParts;
using System.Data.Sql;
using System.Data.SqlClient;
using GalmeLix.BizPark.Basic;
using WF=GalmeLix.BizPark.Basic.WFClient;

namespace Console
{
    public class Global : System.Web.HttpApplication
    {
         protected void Application_Start(object sender, EventArgs e)
        {
            // The port falls back to "1011" when the setting is absent. A non-numeric value makes
            // int.Parse throw during startup.
            WF.CreateGlobalApplication(ConfigActor.GetAppSettingValue("IP"), int.Parse(ConfigActor.GetAppSettingValue("Port", "1011")));
        }

        protected void Session_Start(Object sender, EventArgs e)
        {
        }

        protected void Application_BeginRequest(Object sender, EventArgs e)
        {
        }

        protected void Application_AuthenticateRequest(Object sender, EventArgs e)
        {
        }

        protected void Application_Error(Object sender, EventArgs e)
        {
        }

        protected void Session_End(Object sender, EventArgs e)
        {
        }

        protected void Application_End(Object sender, EventArgs e)
        {
        }
    }
}
