/*
 * Shows an InfoPath-based workflow form through InfoJet and drives the workflow from it. Page_Load
 * picks a mode from the query string: "processid" starts a new process, "taskid" works on an
 * existing task, and "procinstid" views an instance. Definitions or tasks whose application ends
 * in "aspx" are redirected to that page instead. The start handler creates and starts an instance
 * and stores the form XML and requester details as custom attributes, which the task and instance
 * modes read back. The submit, back and save handlers update the stored XML before acting.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;
using GalmeLix.BizPark.Basic;
using WF = GalmeLix.BizPark.Basic.WFClient;
using BravoRo.Service;

namespace Console.Task
{
    public partial class TaskForm : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                string userid = "", departid = "", infopath = "", xml = null, tview = null;

                if (Request.QueryString["processid"] != null)
                {
                    IWFProcessDefinition process = WF.WFProcessApp.GetProcessDefinition(Request.QueryString["processid"]);
                    // Response.Redirect(url) ends the response, so the rest of the setup does not
                    // run for aspx-based processes.
                    if (process.Application.EndsWith("aspx"))
                    {
                        Response.Redirect(process.Application + "?processid=" + process.ID);
                    }

                    this.lbDate.Text = System.DateTime.Now.ToString("yyyy年MM月dd日");
                    userid = CookieManager.UserID;
                    departid = CookieManager.Departmentid;
                    this.lbTitle.Text = process.DisplayName;
                    // For a new process, the template path comes from the definition's Application
                    // under the InfoPath folder. It is later stored as the "InfopathFile"
                    // attribute, which task mode reads back.
                    infopath = System.IO.Path.Combine(Server.MapPath("../InfoPath"), process.Application);
                    this.ViewState["processname"] = process.Name;
                    this.bnStart.Visible = true;
                }
                else if (Request.QueryString["taskid"] != null)
                {
                    WFTask task = WF.WFProcessApp.GetTask(Request.QueryString["taskid"]);
                    if (task.Task.EndsWith("aspx"))
                    {
                        Response.Redirect(task.Task + "?taskid=" + task.ID);
                    }
                    this.lbTitle.Text = task.ProcDisplayName;
                    // Requester, template path, saved form XML and start date come from the
                    // attributes written in bnStart_Click, so the form reopens with the data
                    // entered so far.
                    userid = WF.WFProcessApp.GetCustomAttribute(task.ProcInstID, "USERID").ToString();
                    departid = WF.WFProcessApp.GetCustomAttribute(task.ProcInstID, "DEPARTMENTID").ToString();
                    infopath = WF.WFProcessApp.GetCustomAttribute(task.ProcInstID,"InfopathFile").ToString();
                    xml = WF.WFProcessApp.GetCustomAttribute(task.ProcInstID, "infopathxml").ToString();
                    this.lbDate.Text = WF.WFProcessApp.GetCustomAttribute(task.ProcInstID, "STARTDATE").ToString();

                    // When the task's Task value is not an .xsn file, it is used as the name of
                    // the InfoPath view to display.
                    if (!task.Task.EndsWith("xsn")) tview = task.Task;
                    // Only a running task gets the submit, rollback and save buttons; otherwise
                    // submit is shown but disabled.
                    if (task.RunningState == RunningStates.Running)
                    {
                        this.bnSumit.Visible = true;
                        this.bnBack.Visible = true;
                        this.bnSave.Visible = true;
                    }
                    else
                    {
                        this.bnSumit.Enabled = false;
                        this.bnSumit.Visible = true;
                    }
                    this.ViewState["proceinst"] = task.ProcInstID;
                }
                else if (Request.QueryString["procinstid"] != null)
                {
                    IWFProcessInstance procinst= WF.WFProcessApp.GetProcessInst(Request.QueryString["procinstid"]);
                    if (procinst.ProcessDefinition.Application.EndsWith("aspx"))
                    {
                        Response.Redirect(procinst.ProcessDefinition.Application + "?procinstid=" + procinst.ID);
                    }
                    userid = procinst.Userid;
                    departid = procinst.Departmentid;
                    // The template path is rebuilt from the definition's Application, in line with
                    // how start mode derives it.
                    infopath = Server.MapPath("../Infopath/"+procinst.ProcessDefinition.Application);
                    
                    this.lbDate.Text = WF.WFProcessApp.GetCustomAttribute(procinst.ID, "STARTDATE").ToString();
                    xml = WF.WFProcessApp.GetCustomAttribute(procinst.ID, "infopathxml").ToString();
                    this.ViewState["proceinst"] = procinst.ID;
                }

                // With no recognised query parameter, all IDs stay empty and the lookups below run
                // with them. Any exception in this block is only logged by its message, and the
                // form is left blank.
                try
                {
                    WFUser user = WF.WFOrganizationApp.FindUser(userid);
                    WFDepartment depart = WF.WFOrganizationApp.GetDepartment(departid);
                    this.lbName.Text = user.Name;
                    this.lbDepartment.Text = depart.Name;
                    this.lbMail.Text = user.CustomAttr2;
                    this.lbPhone.Text = user.CustomAttr1;

                    // The .xsn template is registered with InfoJet only the first time its path is
                    // seen. If registration fails, the method returns without rendering the form.
                    if (!InfoJetService.ContainsXSN(infopath))
                    {
                        byte[] xsn = System.IO.File.ReadAllBytes(infopath);
                        if (!InfoJetService.Register(this.Context, infopath, xsn, ""))
                        {
                            return;
                        }
                    }
                    InfoJetContext infocontext = new InfoJetContext();
                    if (tview != null)
                    {
                        infocontext.ViewName = tview;
                    }
                    // A null xml means a new process, so the form is built empty from the
                    // template; otherwise it is rebuilt from the saved XML.
                    if (xml == null)
                    {
                        InfoJetForm infoform = InfoJetService.BuildFormByTemplate(this.Context, infocontext,infopath);
                        this.xDocView.Text = infoform.Xhtml;
                    }
                    else
                    {
                        InfoJetForm infoform = InfoJetService.BuildFormByXML(this.Context, infocontext,infopath, xml);
                        this.xDocView.Text = infoform.Xhtml;
                    }
                    // bnStart_Click reads this path back. It is set only after the form has
                    // rendered.
                    this.ViewState["infopathfile"] = infopath;
                }
                catch (Exception ex)
                {
                    WF.WFDataBaseApp.WriteLog(ex.Message);
                }
            }
        }

        protected void bnStart_Click(object sender, EventArgs e)
        {
            IWFProcessApp pApp = WF.WFProcessApp;
            string procName= this.ViewState["processname"].ToString();
            // The instance name and description are both "processname-username-yyyyMMdd", built
            // from the stored process name, the cookie user name and today's date.
            string procInstID = pApp.CreateProcInst(procName,
                this.ViewState["processname"].ToString()+"-" + CookieManager.UserName + "-"+System.DateTime.Now.ToString("yyyyMMdd"), 
                this.ViewState["processname"].ToString()+"-" + CookieManager.UserName + "-"+System.DateTime.Now.ToString("yyyyMMdd"), 
                CookieManager.UserID, CookieManager.Departmentid);


            // An empty ID means creation failed, so nothing is stored or started.
            if (string.IsNullOrEmpty(procInstID))
            {
                lbMessage.Text = "创建流程实例失败。";
                return;
            }

            InfoJetForm infoform = InfoJetService.ReloadForm(this.Context);
            // Attributes are set before StartProcInst so they already exist when a task opens this
            // page in task mode. The keys must match those read in Page_Load.
            Hashtable ht = new Hashtable();
            ht["infopathxml"] = infoform.Xml;
            ht["USERID"] = CookieManager.UserID;
            ht["DEPARTMENTID"] = CookieManager.Departmentid;
            ht["InfopathFile"] = this.ViewState["infopathfile"].ToString();
            // Stores the namespace URI bound to the "my" prefix in the form.
            ht["xns"] = infoform.InnerForm.XmlNsResolver.GetURI("my");
            ht["STARTDATE"] = this.lbDate.Text;
            
            WF.WFProcessApp.SetCustomAttributes(procInstID, ConvertActor.FromHashTable(ht));

            WF.WFProcessApp.StartProcInst(procInstID);

            this.xDocView.Text =infoform.Xhtml;

            this.bnStart.Enabled = false;
            this.lbMessage.Text = "表单已提交";
        }

        protected void bnSumit_Click(object sender, EventArgs e)
        {
            InfoJetForm infoform = InfoJetService.ReloadForm(this.Context);
            // The form XML is saved to the process instance before the task completes, so later
            // tasks open with this data.
            WF.WFProcessApp.SetCustomAttribute(this.ViewState["proceinst"].ToString(), "infopathxml", infoform.Xml);
            WF.WFProcessApp.CompleteTask(Request.QueryString["taskid"], CookieManager.UserID, CookieManager.Departmentid);

            this.xDocView.Text = infoform.Xhtml;

            // All action buttons are disabled once the task has been completed from this page.
            this.bnBack.Enabled = false;
            this.bnSumit.Enabled = false;
            this.bnSave.Enabled = false;
            this.lbMessage.Text = "表单已提交";
        }

        protected void bnBack_Click(object sender, EventArgs e)
        {
            InfoJetForm infoform = InfoJetService.ReloadForm(this.Context);
            WF.WFProcessApp.SetCustomAttribute(this.ViewState["proceinst"].ToString(), "infopathxml", infoform.Xml);
            WFTask task= WF.WFProcessApp.GetTask(Request.QueryString["taskid"]);
            // Rolls the process instance back to this task's activity after the current form XML
            // has been saved.
            WF.WFProcessApp.Rollback(task.ProcInstID, task.ActivityID);

            this.xDocView.Text = infoform.Xhtml;

            this.bnBack.Enabled = false;
            this.bnSumit.Enabled = false;
            this.bnSave.Enabled = false;
            this.lbMessage.Text = "表单已提交";
        }

        protected void bnSave_Click(object sender, EventArgs e)
        {
            InfoJetForm infoform = InfoJetService.ReloadForm(this.Context);
            // Saves only the form XML; the task stays open and the buttons stay enabled.
            WF.WFProcessApp.SetCustomAttribute(this.ViewState["proceinst"].ToString(), "infopathxml", infoform.Xml);
            this.xDocView.Text = infoform.Xhtml;
            this.lbMessage.Text = "数据已保存";
        }
    }
}
