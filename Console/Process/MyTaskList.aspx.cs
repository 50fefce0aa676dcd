/*
 * Shows the current user's workflow tasks in a paged grid, choosing the source from the ddlQuery
 * selection: completed tasks, proxy tasks, or the user's own tasks, optionally narrowed by state.
 * BindGridView fetches the task list, turns it into a DataSet, combines any state filter with the
 * search filter kept in ViewState, then sorts, binds and fills the labels. Paging reuses the
 * stored search filter, while changing the query type or running a new search replaces it.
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
public class MyTask : System.Web.UI.Page
{
    protected HtmlForm form1;
    protected MagicAjax.UI.Controls.AjaxPanel AjaxPanel1;
    protected DropDownList ddlQuery;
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
    protected TextBox txtUser;
    protected TextBox txtProcess;
    protected Label lbMessage;
    protected ImageButton bnFind;
    protected ImageButton bnClose;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            BindGridView(true, "");
        }
    }

    #region GridView列表
    private void BindGridView(bool reset, string filter)
    {
        if (reset)
            ViewState["filter"] = filter;
        else
            filter = (string)ViewState["filter"];
        DataView dv = new DataView();
        // "-1" selects completed tasks and "2" selects proxy tasks, neither filtered by state. Any
        // other value loads the user's own tasks, where "0" keeps TaskStates 0 or 1, "1" keeps
        // TaskStates 4, and any other value keeps all of them.
        if (ddlQuery.SelectedValue == "-1")
        {
            DataSet ds = WFClient.GlobalApplication.ToDataSet(typeof(WFTask), WFClient.GlobalApplication.GetCompleteTasks(CookieManager.Departmentid,CookieManager.UserID));
            dv.Table = ds.Tables[0];
        }
        else if (ddlQuery.SelectedValue == "2")
        {
            DataSet ds = WFClient.GlobalApplication.ToDataSet(typeof(WFTask), WFClient.GlobalApplication.GetProxyTasks(CookieManager.UserID));
            dv.Table = ds.Tables[0];
        }
        else
        {
            DataSet ds = WFClient.GlobalApplication.ToDataSet(typeof(WFTask), WFClient.GlobalApplication.GetTasks(CookieManager.Departmentid,CookieManager.UserID));
            dv.Table = ds.Tables[0];
            if (ddlQuery.SelectedValue == "0")
            {
                
                dv.RowFilter = "TaskStates=0 or TaskStates=1" ;
            }
            else if (ddlQuery.SelectedValue == "1")
            {
                dv.RowFilter = "TaskStates=4";
            }
        }
        if (!string.IsNullOrEmpty(filter))
        {
            // The parentheses keep the or inside the state filter from binding to the search
            // clause: "TaskStates=0 or TaskStates=1" with a name search becomes "(TaskStates=0 or
            // TaskStates=1) and ( DISPLAYNAME like '%x%')".
            dv.RowFilter = string.IsNullOrEmpty(dv.RowFilter) ? filter : "(" + dv.RowFilter + ") and (" + filter + ")";
        }
        // Highest priority comes first, and within equal priority the latest start date comes
        // first.
        dv.Sort = "PRIORITY desc,STARTDATE desc";
        gvList.DataSource = dv;
        gvList.DataBind();
        lbpagerecord.Text = gvList.PageSize.ToString();
        lbrecord.Text = dv.Count.ToString();
        lballpage.Text = gvList.PageCount.ToString();
        lbcurpage.Text = (gvList.PageIndex + 1).ToString();
    }
    /// <summary>
    /// Maps a TaskStates value to display text; only 0, 1, 2 and 4 have their own labels, and every
    /// other value gets the catch-all text.
    /// </summary>
    protected string GetState(object type)
    {
        string state;
        switch (type.ToString())
        {
            case "0":
                state = "已指派";
                break;
            case "1":
                state = "重新指派";
                break;
            case "2":
                state = "已完成";
                break;
            case "4":
                state = "催办";
                break;
            default:
                state = "其它";
                break;
        }
        return state;
    }
    /// <summary>
    /// Shortens long participant text for the grid: text of more than 10 characters becomes its
    /// first 7 plus "..", so "Administrator" (13) shows as "Adminis..", while text of up to 10
    /// characters is kept whole.
    /// </summary>
    protected string GetUser(object o)
    {
        string text = o.ToString();
        if (text.Length > 10)
        {
            text = text.Substring(0, 7) + "..";
        }
        return text;
    }
    #endregion
    #region GridView分页
    protected void bnFirst_Click(object sender, ImageClickEventArgs e)
    {
        gvList.PageIndex = 0;
        BindGridView(false, "");
    }
    /// <summary>
    /// These guards keep PageIndex between 0 and PageCount - 1, and bnEnd does nothing when the
    /// list is empty.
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
        // Only a whole number from 1 to PageCount moves the grid; any other input is replaced by
        // the current page number.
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
    protected void bnQuery_Click(object sender, EventArgs e)
    {
        pnView.Visible = true;
    }
    /// <summary>
    /// Every field is a substring match, and the fields are joined with and. With no input, the
    /// current filter stays and only the panel closes.
    /// </summary>
    protected void bnFind_Click(object sender, ImageClickEventArgs e)
    {
        string filter = "";
        if (txtName.Text != "")
        {
            filter += string.Format( " DISPLAYNAME like '%{0}%'", EscapeLike(txtName.Text));
        }
        if (txtUser.Text != "")
        {
            if (filter != "")
            {
                filter += " and ";
            }
            filter += string.Format(" PARTICIPANT like '%{0}%'", EscapeLike(txtUser.Text));
        }
        if (txtProcess.Text != "")
        {
            if (filter != "")
            {
                filter += " and ";
            }
            filter += string.Format(" PROCNAME like '%{0}%'", EscapeLike(txtProcess.Text));
        }
        if (filter != "")
        {
            BindGridView(true, filter);
        }
        pnView.Visible = false;
    }
    /// <summary>
    /// Doubles single quotes and wraps *, %, [ and ] in brackets so user text matches literally
    /// inside a like pattern; for example, "a%b" becomes "a[%]b".
    /// </summary>
    private static string EscapeLike(string value)
    {
        StringBuilder sb = new StringBuilder();
        foreach (char ch in value)
        {
            if (ch == '\'')
            {
                sb.Append("''");
            }
            else if (ch == '*' || ch == '%' || ch == '[' || ch == ']')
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
    protected void bnClose_Click(object sender, ImageClickEventArgs e)
    {
        pnView.Visible = false;
    }
    #endregion

    /// <summary>
    /// Switching the query type stores an empty search filter, so any earlier search criteria are
    /// dropped.
    /// </summary>
    protected void ddlQuery_SelectedIndexChanged(object sender, EventArgs e)
    {
        BindGridView(true, "");
    }
}
}
