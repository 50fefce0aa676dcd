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
            BindControl();
            GetProxy();
        }
    }
    private void BindControl()
    {
        WFProcessDefinition d = new WFProcessDefinition();
        d.State = DefinitionStates.Active;
        DataSet ds = WFClient.GlobalApplication.Query(d, "State");
        lbProcessFrom.DataSource = ds.Tables[0];
        lbProcessFrom.DataValueField = "NAME";
        lbProcessFrom.DataTextField = "NAME";
        lbProcessFrom.DataBind();
    }
    private void GetProxy()
    {
        if (Request.QueryString["id"]==null)
        {
            WFUser u = WFClient.GlobalApplication.FindUser(Request.QueryString["user"]);
            txtName.Text = u.Name;
            txtDate.Text = DateTime.Now.ToString("yyyy-MM-dd");
            txtEndDate.Text = DateTime.Now.AddDays(7).ToString("yyyy-MM-dd");
        }
        else
        {
            WFProxy p = WFClient.GlobalApplication.GetProxy(Request.QueryString["id"]);
            txtName.Text = p.ToUserName;
            txtDate.Text = p.FromDate.ToString("yyyy-MM-dd");
            txtEndDate.Text = p.ToDate.ToString("yyyy-MM-dd");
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
            WFProxy p = new WFProxy();
            if (Request.QueryString["id"] == null)
            {
                WFUser u = WFClient.GlobalApplication.FindUser(Request.QueryString["user"]);
                p.FromDate = DateTime.Parse(txtDate.Text);
                p.ToDate = DateTime.Parse(txtEndDate.Text);
                p.FromUser = CookieManager.UserID;
                p.FromUserName = CookieManager.UserName;
                p.ToUserName = u.Name;
                p.ToUser = u.ID;
                WFClient.GlobalApplication.AddProxy(p);
                // process
                for (int i = 0; i < lbProcessTo.Items.Count; i++)
                {
                    WFClient.GlobalApplication.AddProxyProc(p.ID, lbProcessTo.Items[i].Text); 
                }
            }
            else
            {
                p = WFClient.GlobalApplication.GetProxy(Request.QueryString["id"]);
                p.FromDate = DateTime.Parse(txtDate.Text);
                p.ToDate = DateTime.Parse(txtEndDate.Text);
                WFClient.GlobalApplication.EditProxy(p);
                // 取选定的
                IList<string> procnames = WFClient.GlobalApplication.LoadProxyProc(Request.QueryString["id"]);
                for (int i = 0; i < lbProcessTo.Items.Count; i++)
                {
                    string pname = lbProcessTo.Items[i].Text; 
                    if (!procnames.Contains(pname))
                    {
                        WFClient.GlobalApplication.AddProxyProc(p.ID, pname);
                    }
                    else
                    {
                        procnames.Remove(pname);
                    }
                }
                //删除不选定的
                foreach (string pname in procnames)
                {
                    WFClient.GlobalApplication.RemoveProxyProc(p.ID, pname);
                }
            }
            lbMessage.Text = "代理信息保存成功。";
        }
        catch (Exception)
        {
            lbMessage.Text = "代理信息保存失败。";
        }
    }
}
}
