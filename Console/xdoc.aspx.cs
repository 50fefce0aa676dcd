/*
 * Writes the XHTML of the form that InfoJetService.UpdateForm returns for the current request, in
 * place of the page's normal rendering. If that call or the write throws, the HTML-encoded
 * exception message is written instead, and the writer is closed in both cases.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using BravoRo.Service;

namespace Console
{
    public class xdoc : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected override void Render(HtmlTextWriter output)
        {
            try
            {
                InfoJetForm form = BravoRo.Service.InfoJetService.UpdateForm(Context);
                output.Write(form.Xhtml);
                output.Close();
            }
            catch (Exception ex)
            {
                output.Write(HttpUtility.HtmlEncode(ex.Message) + "<br>");
                output.Close();
            }
        }
    }
}
