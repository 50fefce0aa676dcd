<%@ Page Language="C#" AutoEventWireup="true" Inherits="Console.Process.ManuTree" %>
<html>
<head><title>流程管理</title></head>
<body>
<form id="form1" runat="server">
<asp:TreeView ID="TreeView1" runat="server" Target="mainFrm">
<Nodes>
<asp:TreeNode Text="流程管理" SelectAction="Expand">
<asp:TreeNode Text="流程定义" NavigateUrl="ProcessDef.aspx" />
<asp:TreeNode Text="流程实例" NavigateUrl="ProcessInst.aspx" />
<asp:TreeNode Text="任务管理" NavigateUrl="Task.aspx" />
<asp:TreeNode Text="流程报表" NavigateUrl="../Report/ProcessReport.aspx" />
<asp:TreeNode Text="任务报表" NavigateUrl="../Report/TaskReport.aspx" />
</asp:TreeNode>
</Nodes>
</asp:TreeView>
</form>
</body>
</html>
