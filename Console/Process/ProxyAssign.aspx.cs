/*
 * Creates or edits a proxy record. Without an id in the query string it prepares a new one for the
 * user named by the user parameter; otherwise it loads the proxy with that id. Two list boxes
 * split the active process definitions into available and delegated, and the add and remove
 * buttons move items between them on postback. Saving writes the proxy dates and then brings the
 * stored process names in line with the delegated list.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.Collections.Generic;
using GalmeLix.BizPark.Basic;

namespace Console.Process
{
public class EditProxy : System.Web.UI.Page
{
    protected HtmlForm form1;
    protected MagicAjax.UI.Controls.AjaxPanel AjaxPanel1;
    protected TextBox txtName;
    protected TextBox txtDate;
    protected TextBox txtEndDate;
    protected ListBox lbProcessFrom;
    protected Button bnProcessAdd;
    protected Button bnProcessDel;
    protected ListBox lbProcessTo;
    protected Label lbMessage;
    protected ImageButton bnSave;
    protected ImageButton bnClose;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            // BindControl must run before GetProxy, which takes already delegated names out of the
            // freshly filled available list; in the other order, the binding would put those names
            // back into the available list.
            BindControl();
            GetProxy();
        }
    }
    /// <summary>
    /// Fills the available list with active process definitions, using NAME as both value and text,
    /// so items can be matched and stored by name.
    /// </summary>
    private void BindControl()
    {
        WFProcessDefinition proDef = new WFProcessDefinition();
        proDef.State = DefinitionStates.Active;
        DataSet ds = WFClient.GlobalApplication.Query(proDef, "State");
        lbProcessFrom.DataSource = ds.Tables[0];
        lbProcessFrom.DataValueField = "NAME";
        lbProcessFrom.DataTextField = "NAME";
        lbProcessFrom.DataBind();
    }
    private void GetProxy()
    {
        if (Request.QueryString["id"]==null)
        {
            WFUser user = WFClient.GlobalApplication.FindUser(Request.QueryString["user"]);
            txtName.Text = user.Name;
            // A new proxy defaults to a period running from today to seven days later, both shown
            // in yyyy-MM-dd form.
            txtDate.Text = DateTime.Now.ToString("yyyy-MM-dd");
            txtEndDate.Text = DateTime.Now.AddDays(7).ToString("yyyy-MM-dd");
        }
        else
        {
            WFProxy proxy = WFClient.GlobalApplication.GetProxy(Request.QueryString["id"]);
            txtName.Text = proxy.ToUserName;
            txtDate.Text = proxy.FromDate.ToString("yyyy-MM-dd");
            txtEndDate.Text = proxy.ToDate.ToString("yyyy-MM-dd");
            // bind process
            IList<string> procnames = WFClient.GlobalApplication.LoadProxyProc(Request.QueryString["id"]);
            foreach (string name in procnames)
            {
                lbProcessFrom.Items.Remove(name);
                lbProcessTo.Items.Add(name);
            }
        }
    }
    protected void bnClose_Click(object sender, ImageClickEventArgs e)
    {
        Response.Redirect("ProxyList.aspx");
    }
    protected void bnProcessAdd_Click(object sender, EventArgs e)
    {
        ListItem li = lbProcessFrom.SelectedItem ;
        if (li != null)
        {
            // The moved item keeps its selected flag, so clearing the target's selection first
            // leaves it as the only selected entry there.
            lbProcessTo.SelectedIndex = -1;
            lbProcessTo.Items.Add(li);
            lbProcessFrom.Items.Remove(li);
        }
    }
    protected void bnProcessDel_Click(object sender, EventArgs e)
    {
        ListItem li = lbProcessTo.SelectedItem;
        if (li != null)
        {
            lbProcessFrom.SelectedIndex = -1;
            lbProcessFrom.Items.Add(li);
            lbProcessTo.Items.Remove(li);
        }
    }
    protected void bnSave_Click(object sender, ImageClickEventArgs e)
    {
        try
        {
            WFProxy proxy = new WFProxy();
            if (Request.QueryString["id"] == null)
            {
                WFUser user = WFClient.GlobalApplication.FindUser(Request.QueryString["user"]);
                proxy.FromDate = DateTime.Parse(txtDate.Text);
                proxy.ToDate = DateTime.Parse(txtEndDate.Text);
                // The grantor comes from the cookies, and the proxy user comes from the user query
                // parameter.
                proxy.FromUser = CookieManager.UserID;
                proxy.FromUserName = CookieManager.UserName;
                proxy.ToUserName = user.Name;
                proxy.ToUser = user.ID;
                WFClient.GlobalApplication.AddProxy(proxy);
                // process
                for (int i = 0; i < lbProcessTo.Items.Count; i++)
                {
                    // Each delegated name is linked using proxy.ID as it stands after AddProxy.
                    WFClient.GlobalApplication.AddProxyProc(proxy.ID, lbProcessTo.Items[i].Text); 
                }
            }
            else
            {
                // Editing changes only the dates; the proxy user stays as stored.
                proxy = WFClient.GlobalApplication.GetProxy(Request.QueryString["id"]);
                proxy.FromDate = DateTime.Parse(txtDate.Text);
                proxy.ToDate = DateTime.Parse(txtEndDate.Text);
                WFClient.GlobalApplication.EditProxy(proxy);
                // 取选定的
                IList<string> procnames = WFClient.GlobalApplication.LoadProxyProc(Request.QueryString["id"]);
                // Syncs the stored names with the list: names not yet stored are added, stored
                // names that are still listed are struck from procnames, and whatever remains is
                // removed below. For example, stored {A, B} and listed {B, C} add C and remove A.
                for (int i = 0; i < lbProcessTo.Items.Count; i++)
                {
                    string pname = lbProcessTo.Items[i].Text; 
                    if (!procnames.Contains(pname))
                    {
                        WFClient.GlobalApplication.AddProxyProc(proxy.ID, pname);
                    }
                    else
                    {
                        procnames.Remove(pname);
                    }
                }
                //删除不选定的
                foreach (string pname in procnames)
                {
                    WFClient.GlobalApplication.RemoveProxyProc(proxy.ID, pname);
                }
            }
            lbMessage.Text = "代理信息保存成功。";
        }
        catch (Exception)
        {
            // Any exception, such as a date that DateTime.Parse rejects, shows the failure text;
            // for a new proxy, steps that finished before the exception are not undone here.
            lbMessage.Text = "代理信息保存失败。";
        }
    }
}
}
