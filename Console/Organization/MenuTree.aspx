<%@ Page Language="C#" AutoEventWireup="true" Inherits="Console.Organization.MenuTree" %>
<html>
<head><title>组织机构</title></head>
<body>
<form id="form1" runat="server">
<asp:TreeView ID="TreeView1" runat="server" Target="mainFrm">
<Nodes>
<asp:TreeNode Text="组织机构" SelectAction="Expand">
<asp:TreeNode Text="部门管理" NavigateUrl="Department.aspx" />
<asp:TreeNode Text="用户管理" NavigateUrl="UserList.aspx" />
<asp:TreeNode Text="职务管理" NavigateUrl="DutyList.aspx" />
<asp:TreeNode Text="组管理" NavigateUrl="GroupList.aspx" />
<asp:TreeNode Text="角色管理" NavigateUrl="RoleList.aspx" />
<asp:TreeNode Text="修改密码" NavigateUrl="ChangePsw.aspx" />
</asp:TreeNode>
</Nodes>
</asp:TreeView>
</form>
</body>
</html>
