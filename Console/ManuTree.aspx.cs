/*
 * Builds the left navigation tree for the signed-in user on the first request only; postbacks
 * leave the tree as it is. Page_Load gathers menu keys from each role's CustomAttr2 and process
 * names from CustomAttr3. Both are pipe-separated, deduplicated and kept in first-seen order.
 * CreateMenu then hangs fixed menu entries under the tree's first root node, and CreateTree adds a
 * directory of enabled process definitions whose names were granted. Both builders write into
 * tvMenu.Nodes[0], so the page markup must already supply that root node.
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
using GalmeLix.BizPark.Basic;
using System.Collections.Generic;

namespace Console
{
    public class ManuTree : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected TreeView tvMenu;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                IList<string> menu_list = new List<string>();
                IList<string> process_list = new List<string>();

                System.Collections.IList roles = WFClient.GlobalApplication.GetRoleofUser(CookieManager.UserID);
                foreach (WFRole role in roles)
                {
                    // Split yields empty strings for leading, trailing or doubled separators, e.g.
                    // "0||2|" gives "0", "", "2", "". The empty check drops those, and the
                    // Contains check drops keys already granted by an earlier role.
                    string[] cs = role.CustomAttr2.Split('|');
                    foreach (string c in cs)
                    {
                        if (string.IsNullOrEmpty(c))
                            continue;

                        if (!menu_list.Contains(c))
                            menu_list.Add(c);
                    }

                    string[] ts = role.CustomAttr3.Split('|');
                    foreach (string t in ts)
                    {
                        if (string.IsNullOrEmpty(t))
                            continue;

                        if (!process_list.Contains(t))
                            process_list.Add(t);
                    }
                }

                // The menu runs first, so its items sit above the process directory under the same
                // root.
                CreateMenu(menu_list);

                this.CreateTree(process_list);
            }
        }

        private void CreateTree(IList<string> list)
        {
            // With no granted process names, the "工作流程" directory node is not added at all.
            if (list.Count == 0)
                return;

            // Any exception from the query or from reading a row ends the method silently. Nodes
            // added before the failure stay in the tree.
            try
            {
                //定义目录
                WFProcessDefinition proDef = new WFProcessDefinition();
                proDef.State = DefinitionStates.Enable;
                DataSet ds = WFClient.GlobalApplication.Query(proDef, "State");

                DataView dv = new DataView();
                dv.Table = ds.Tables[0];

                TreeNode dir_node = new TreeNode();
                dir_node.ImageUrl = "~/images/department.gif";
                dir_node.SelectAction = TreeNodeSelectAction.Expand;
                dir_node.Text = "工作流程";
                this.tvMenu.Nodes[0].ChildNodes.Add(dir_node);

                //定义流程
                foreach (DataRowView dr in dv)
                {
                    // A process shows only when its NAME exactly matches one of the role entries
                    // from CustomAttr3; other enabled definitions are skipped.
                    if (!list.Contains(dr["NAME"].ToString()))
                        continue;

                    TreeNode node = new TreeNode();
                    // Because NavigateUrl is set below, clicking the node opens the task form in
                    // the frame named mainFrm.
                    node.SelectAction = TreeNodeSelectAction.Expand;
                    node.Target = "mainFrm";
                    node.ImageUrl = "~/images/114.gif";
                    node.Text = dr["NAME"].ToString();
                    node.Value = dr["BID"].ToString();

                    // BID serves both as the node value and as the processid passed to the task
                    // form.
                    node.NavigateUrl = "../Task/TaskForm.aspx?processid=" + dr["BID"].ToString();
                    node.ToolTip = dr["Description"].ToString();

                    dir_node.ChildNodes.Add(node);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Each key must be one of "0" to "7". Any other key makes the dictionary indexer throw,
        /// and nothing here catches it, so Page_Load stops before CreateTree runs.
        /// </summary>
        private void CreateMenu(IList<string> list)
        {
            if (list.Count == 0)
                return;

            IDictionary<string, string> menu = new Dictionary<string, string>();
            // Each value is "text|page|icon", split into pair[0], pair[1] and pair[2]. Keys 0/1
            // and 2/3 share a label but open different pages, so a user granted both sees two
            // items with the same text.
            menu["0"] = "我发起的流程|MyProcess.aspx|top_9.gif";
            menu["1"] = "我发起的流程|MyTopProcess.aspx|top_9.gif";
            menu["2"] = "我的任务|MyTask.aspx|role.gif";
            menu["3"] = "我的任务|MyTopTask.aspx|role.gif";
            menu["4"] = "代理人管理|ProxyList.aspx|user.gif";
            menu["5"] = "流程实例管理|AllProcessInst.aspx|duty.gif";
            menu["6"] = "用户登陆日志|LoginLog.aspx|top_16.gif";
            menu["7"] = "我参与的流程|ParticProcess.aspx|top_15.gif";

            TreeNode dir_node = this.tvMenu.Nodes[0];
            
            /////绑定菜单
            foreach (string c in list)
            {
                string[] pair = menu[c].Split('|');

                ///菜单节点
                TreeNode node = new TreeNode();
                node.SelectAction = TreeNodeSelectAction.Expand;
                node.Target = "mainFrm";
                node.ImageUrl = "~/images/" + pair[2];
                node.Text = pair[0];
                node.NavigateUrl = pair[1];
                node.ToolTip = pair[0];

                dir_node.ChildNodes.Add(node);
            }
        }
    }
}
