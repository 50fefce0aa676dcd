/*
 * Lists duty records in a paged grid and edits them in an inline panel on the same page.
 * BindGridView reloads every duty from WFClient.GlobalApplication on each call and refreshes the
 * record, page and page-size labels, so each paging button sets gvList.PageIndex first and then
 * rebinds. Row commands either delete a duty or load it into pnView. lbID carries the edited
 * duty's ID across postbacks, and an empty lbID marks a new duty on save. Closing the panel clears
 * it and rebinds, so saved changes appear in the grid.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using GalmeLix.BizPark.Basic;

namespace Console.Organization
{
    public class DutyList : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected MagicAjax.UI.Controls.AjaxPanel AjaxPanel1;
        protected LinkButton bnNew;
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
        protected Panel pnView;
        protected TextBox txtName;
        protected Label lbID;
        protected Label lbMessage;
        protected ImageButton bnSave;
        protected ImageButton bnClose;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                BindGridView();
            }
        }
        /// <summary>
        /// Binds the full duty set, and the GridView picks the rows for its current PageIndex, so
        /// the page shown depends on PageIndex being set before the call. lbrecord counts all rows
        /// in the table, not just the visible page, and lbcurpage shows the zero-based index plus
        /// one.
        /// </summary>
        private void BindGridView()
        {
            DataSet ds = WFClient.GlobalApplication.Query(typeof(WFDuty));
            gvList.DataSource = ds;
            gvList.DataBind();

            lbpagerecord.Text = gvList.PageSize.ToString();
            lbrecord.Text = ds.Tables[0].Rows.Count.ToString();
            lballpage.Text = gvList.PageCount.ToString();
            lbcurpage.Text = (gvList.PageIndex + 1).ToString();
        }
        protected void gvList_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            // The command argument is the duty ID. If RemoveDuty throws, the exception is
            // swallowed and the grid is left as it was, with no message shown.
            if (e.CommandName == "DEL")
            {
                try
                {
                    WFClient.GlobalApplication.RemoveDuty(e.CommandArgument.ToString());
                    BindGridView();
                }
                catch
                {
                }
            }
            else if (e.CommandName == "EDT")
            {
                WFDuty duty = WFClient.GlobalApplication.GetDuty(e.CommandArgument.ToString());
                // An ID with no matching duty leaves the panel hidden and the form unchanged.
                if (duty != null)
                {
                    txtName.Text = duty.Name;
                    lbID.Text = duty.ID;
                    pnView.Visible = true;
                }
            }
        }

        protected void bnFirst_Click(object sender, ImageClickEventArgs e)
        {

            gvList.PageIndex = 0;
            BindGridView();
        }

        protected void bnProv_Click(object sender, ImageClickEventArgs e)
        {

            // Stops at the first page: on page index 0 the click does nothing.
            if (gvList.PageIndex > 0)
            {
                gvList.PageIndex = gvList.PageIndex - 1;
                BindGridView();
            }
        }

        protected void bnNext_Click(object sender, ImageClickEventArgs e)
        {

            // With PageCount 5 the last index is 4, so a click while on index 4 does nothing. With
            // no rows PageCount is 0, and the test fails for every index.
            if (gvList.PageIndex < (gvList.PageCount - 1))
            {
                gvList.PageIndex = gvList.PageIndex + 1;
                BindGridView();
            }
        }

        protected void bnEnd_Click(object sender, ImageClickEventArgs e)
        {

            // Guards against an empty grid, where PageCount - 1 would be -1.
            if (gvList.PageCount > 0)
            {
                gvList.PageIndex = gvList.PageCount - 1;
                BindGridView();
            }
        }

        protected void bngo_Click(object sender, ImageClickEventArgs e)
        {
            int page;
            // Accepts only a whole number from 1 to PageCount. For input "3" with 5 pages,
            // PageIndex becomes 2. Anything else, such as "abc" or "9", puts the current one-based
            // page number back into the box.
            if (int.TryParse(txtPage.Value, out page) && page >= 1 && page <= gvList.PageCount)
            {
                gvList.PageIndex = page - 1;
                BindGridView();
            }
            else
                txtPage.Value = (gvList.PageIndex + 1).ToString();
        }

        protected void bnNew_Click(object sender, EventArgs e)
        {
            // Clearing lbID here makes the next Save add a duty rather than edit one.
            pnView.Visible = true;
            txtName.Text = "";
            lbID.Text = "";
            lbMessage.Text = "";
        }

        protected void bnClose_Click(object sender, ImageClickEventArgs e)
        {
            pnView.Visible = false;
            txtName.Text = "";
            lbID.Text = "";
            lbMessage.Text = "";
            BindGridView();
        }

        /// <summary>
        /// Save does not rebind the grid; the list is refreshed when the panel is closed.
        /// </summary>
        protected void bnSave_Click(object sender, ImageClickEventArgs e)
        {
            try
            {
                WFDuty duty = new WFDuty();
                // A non-empty lbID means the panel was filled from an existing row, so that same
                // ID is sent to EditDuty.
                if (lbID.Text != "")
                {
                    duty.ID = lbID.Text;
                    duty.Name = txtName.Text;
                    WFClient.GlobalApplication.EditDuty(duty);
                }
                else
                {
                    duty.Name = txtName.Text;
                    WFClient.GlobalApplication.AddDuty(duty);
                    // Copies the duty's ID into lbID after AddDuty. Once lbID is non-empty, a
                    // second Save on the same panel takes the edit branch instead of adding
                    // another duty.
                    lbID.Text = duty.ID;
                }
                lbMessage.Text = "保存成功。";
            }
            catch
            {
                // Any exception from EditDuty or AddDuty lands here and shows the failure text;
                // lbID keeps its previous value.
                lbMessage.Text = "保存失败。";
            }
        }
    }
}
