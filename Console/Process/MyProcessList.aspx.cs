/*
 * Lists the workflow process instances tied to the current user and department, narrowed in memory
 * with a DataView row filter. BindGridView is the one path that loads, filters, binds and fills
 * the record and page labels, and the row commands, paging buttons and search panel all end by
 * calling it. The filter in force is kept in ViewState, so paging postbacks reapply it without
 * rebuilding it. The first load, and each cancel, suspend or resume, shows only rows with
 * PROCESSSTATE 3.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.Text;
using GalmeLix.BizPark.Basic;

namespace Console.Process
{
public class MyProcess : System.Web.UI.Page
{
    protected HtmlForm form1;
    protected MagicAjax.UI.Controls.AjaxPanel AjaxPanel1;
    protected LinkButton bnAll;
    protected LinkButton bnQuery;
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
    protected TextBox txtProcessdef;
    protected DropDownList ddlState;
    protected Label lbMessage;
    protected ImageButton bnFind;
    protected ImageButton bnClose;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            BindGridView(true, " PROCESSSTATE=3");
        }
    }
    #region GridView列表
    private void BindGridView(bool reset, string filter)
    {
        // A new list keeps its filter for the paging buttons, which pass none.
        if (reset)
            ViewState["filter"] = filter;
        else
            filter = (string)ViewState["filter"];
        DataSet ds;
        DataView dv = new DataView();

        #region Modify:只显示自己的1;
        // The criteria carry the user and department read from cookies, and the names of those two
        // properties are passed to Query along with them.
        WFProcessInstance criteria = new WFProcessInstance();
        criteria.Userid = CookieManager.UserID;
        criteria.Departmentid = CookieManager.Departmentid;
        ds = WFClient.GlobalApplication.Query(criteria, "Userid", "Departmentid");
        dv.Table = ds.Tables[0];
        #endregion

        // RowFilter uses DataView expression syntax, so it narrows the rows already fetched rather
        // than the query itself. A null filter read back from ViewState is treated like an empty
        // one.
        if (!string.IsNullOrEmpty(filter))
        {
            dv.RowFilter = filter;
        }
        gvList.DataSource = dv;
        gvList.DataBind();
        // PageIndex is zero-based, hence the +1 for display. With 25 rows and a PageSize of 10,
        // PageCount is 3, and the first page's labels read 10, 25, 3 and 1.
        lbpagerecord.Text = gvList.PageSize.ToString();
        lbrecord.Text = dv.Count.ToString();
        lballpage.Text = gvList.PageCount.ToString();
        lbcurpage.Text = (gvList.PageIndex + 1).ToString();
    }
    /// <summary>
    /// Maps a PROCESSSTATE value to display text: 5 and 4 have their own labels, and every other
    /// value, including the 3 used by the default filter, reads as running.
    /// </summary>
    protected string GetState(object type)
    {
        string state;
        switch (type.ToString())
        {
            case "5":
                state = "已终止";
                break;
            case "4":
                state = "已完成";
                break;
            default:
                state = "运行中";
                break;
        }
        return state;
    }
    /// <summary>
    /// CommandArgument is passed as the process identifier. After a successful cancel, suspend or
    /// resume, the list is rebuilt with the running-state filter, which replaces any search filter;
    /// if the call throws, nothing is rebound and no message is shown.
    /// </summary>
    protected void gvList_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        //选择
        if (e.CommandName == "CEL")
        {
            try
            {
                WFClient.GlobalApplication.CancelProcess(e.CommandArgument.ToString());
                BindGridView(true, "PROCESSSTATE=3");
            }
            catch (Exception)
            {
            }
        }
        else if (e.CommandName == "SUSPEND")
        {
            try
            {
                WFClient.GlobalApplication.SuspendProcess(e.CommandArgument.ToString());
                BindGridView(true, " PROCESSSTATE=3");
            }
            catch (Exception)
            {
            }
        }
        else if (e.CommandName == "RESUME")
        {
            try
            {
                WFClient.GlobalApplication.ResumeProcess(e.CommandArgument.ToString());
                BindGridView(true, " PROCESSSTATE=3");
            }
            catch (Exception)
            {
            }
        }
    }
    #endregion
    #region GridView分页
    protected void bnFirst_Click(object sender, ImageClickEventArgs e)
    {
        gvList.PageIndex = 0;
        BindGridView(false, "");
    }
    /// <summary>
    /// The guards in this handler and the next two keep PageIndex within 0 to PageCount - 1, and
    /// bnEnd does nothing for an empty list, where PageCount is 0.
    /// </summary>
    protected void bnProv_Click(object sender, ImageClickEventArgs e)
    {
        if (gvList.PageIndex > 0)
        {
            gvList.PageIndex = gvList.PageIndex - 1;
            BindGridView(false, "");
        }
    }
    protected void bnNext_Click(object sender, ImageClickEventArgs e)
    {
        if (gvList.PageIndex < gvList.PageCount - 1)
        {
            gvList.PageIndex = gvList.PageIndex + 1;
            BindGridView(false, "");
        }
    }
    protected void bnEnd_Click(object sender, ImageClickEventArgs e)
    {
        if (gvList.PageCount > 0)
        {
            gvList.PageIndex = gvList.PageCount - 1;
            BindGridView(false, "");
        }
    }
    protected void bngo_Click(object sender, ImageClickEventArgs e)
    {
        int page;
        // Accepts only a whole number from 1 to PageCount; for example, "3" with 5 pages sets
        // PageIndex to 2. Anything else, such as "0" or "abc", puts the current page number back
        // in the box.
        if (int.TryParse(txtPage.Value, out page) && page > 0 && page <= gvList.PageCount)
        {
            gvList.PageIndex = page - 1;
            BindGridView(false, "");
        }
        else
        {
            txtPage.Value = (gvList.PageIndex + 1).ToString();
        }
    }
    #endregion
    #region 过滤查询
    protected void bnAll_Click(object sender, EventArgs e)
    {
        BindGridView(true, "");
    }
    protected void bnQuery_Click(object sender, EventArgs e)
    {
        pnView.Visible = true ;
    }
    protected void bnClose_Click(object sender, ImageClickEventArgs e)
    {
        pnView.Visible = false;
    }
    protected void bnFind_Click(object sender, ImageClickEventArgs e)
    {
        // Clauses are joined with and, so a name of "ab" with state 4 yields " NAME like '%ab%'
        // and  PROCESSSTATE=4". If nothing is entered, the list keeps its current filter and only
        // the panel closes.
        string filter = "";
        if (txtName.Text != "")
        {
            filter += string.Format(" NAME like '%{0}%'", EscapeFilter(txtName.Text, true));
        }
        if (txtProcessdef.Text != "")
        {
            if (filter != "")
            {
                filter += " and ";
            }
            filter += string.Format(" PROCESSDEFNAME='{0}'", EscapeFilter(txtProcessdef.Text, false));
        }
        if (ddlState.SelectedValue != "-1")
        {
            if (filter != "")
            {
                filter += " and ";
            }
            // "-1" in the state list adds no state clause; any other value goes in unquoted, as a
            // numeric comparison.
            filter += string.Format(" PROCESSSTATE={0}", ddlState.SelectedValue);
        }
        if (filter != "")
        {
            BindGridView(true, filter);
        }
        pnView.Visible = false;
    }
    /// <summary>
    /// Doubles single quotes so the value stays inside its quoted literal. With like set, it also
    /// wraps *, %, [ and ] in brackets so they match literally, turning "50%" into "50[%]" and
    /// "O'Neil" into "O''Neil".
    /// </summary>
    private static string EscapeFilter(string value, bool like)
    {
        StringBuilder sb = new StringBuilder();
        foreach (char ch in value)
        {
            if (ch == '\'')
            {
                sb.Append("''");
            }
            else if (like && (ch == '*' || ch == '%' || ch == '[' || ch == ']'))
            {
                sb.Append('[').Append(ch).Append(']');
            }
            else
            {
                sb.Append(ch);
            }
        }
        return sb.ToString();
    }
    #endregion

}
}
