/*
 * Lists enabled process definitions in a paged grid. A "DEL" row command revokes the definition
 * named by the command argument and rebinds. The paging buttons change PageIndex, and every bind
 * re-runs the query and refreshes the count, page-size and position labels.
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
using MagicAjax;
namespace Console.Process
{
    public class ProcessDef : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected MagicAjax.UI.Controls.AjaxPanel AjaxPanel1;
        protected GridView gvList;
        protected Label lbrecord;
        protected Label lbcurpage;
        protected Label lballpage;
        protected Label lbpagerecord;
        protected ImageButton bnFirst;
        protected ImageButton bnProv;
        protected ImageButton bnNext;
        protected ImageButton bnEnd;
        protected HtmlInputText txtPage;
        protected ImageButton bngo;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                this.BindGridView();
            }
        }
        private void BindGridView()
        {
            // Only the State property is named as a match field, so the query returns definitions
            // in the enabled state.
            WFProcessDefinition proDef = new WFProcessDefinition();
            proDef.State = DefinitionStates.Enable;
            DataSet ds = WFClient.GlobalApplication.Query(proDef, "State");
            this.gvList.DataSource = ds;
            this.gvList.DataBind();

            this.lbpagerecord.Text = this.gvList.PageSize.ToString();
            // The record label counts every returned row, not just the rows on the current page.
            this.lbrecord.Text = ds.Tables[0].Rows.Count.ToString();

            this.lballpage.Text = this.gvList.PageCount.ToString();
            this.lbcurpage.Text = (this.gvList.PageIndex + 1).ToString();
        }

        protected void gvList_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName == "DEL")
            {
                try
                {
                    // The rebind sits inside the try block, so the grid refreshes only when
                    // revoking succeeds; errors leave it unchanged and show nothing.
                    WFClient.GlobalApplication.RevokeProcessDefinition(e.CommandArgument.ToString());
                    this.BindGridView();
                }
                catch
                {
                }
            }
        }

        protected void bnFirst_Click(object sender, ImageClickEventArgs e)
        {
            this.gvList.PageIndex = 0;
            this.BindGridView();
        }

        protected void bnProv_Click(object sender, ImageClickEventArgs e)
        {
            if (gvList.PageIndex > 0)
            {
                this.gvList.PageIndex--;
                this.BindGridView();
            }
        }

        protected void bnNext_Click(object sender, ImageClickEventArgs e)
        {
            // When PageCount is 0, the condition is false, so an empty grid stays put.
            if (gvList.PageIndex < gvList.PageCount - 1)
            {
                this.gvList.PageIndex++;
                this.BindGridView();
            }
        }

        protected void bnEnd_Click(object sender, ImageClickEventArgs e)
        {
            if (gvList.PageCount > 0)
            {
                this.gvList.PageIndex = gvList.PageCount - 1;
                this.BindGridView();
            }
        }

        protected void bngo_Click(object sender, ImageClickEventArgs e)
        {
            int page;
            // Empty, non-numeric or out-of-range input resets the box to the current one-based
            // page instead of moving.
            if (this.txtPage.Value == ""
                || !int.TryParse(this.txtPage.Value, out page)
                || page < 1
                || page > this.gvList.PageCount)
            {
                this.txtPage.Value = (this.gvList.PageIndex + 1).ToString();
                return;
            }

            // Converts the one-based page typed by the user to the zero-based index.
            this.gvList.PageIndex = page - 1;
            this.BindGridView();
        }
    }
}
