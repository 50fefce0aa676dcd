<%@ Page Inherits="Console.left" %>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>导航</title></head>
<body>
  <p><asp:HyperLink ID="hlOrgan1" runat="server" NavigateUrl="~/Organization/MenuTree.aspx" Target="menuFrm" ImageUrl="~/images/department.gif" Text="组织管理" Enabled="false" /><br />
  <asp:HyperLink ID="hlOrgan2" runat="server" NavigateUrl="~/Organization/MenuTree.aspx" Target="menuFrm" Text="组织管理" Enabled="false" /></p>
  <p><asp:HyperLink ID="hlProcess1" runat="server" NavigateUrl="~/Process/ManuTree.aspx" Target="menuFrm" ImageUrl="~/images/114.gif" Text="流程管理" Enabled="false" /><br />
  <asp:HyperLink ID="hlProcess2" runat="server" NavigateUrl="~/Process/ManuTree.aspx" Target="menuFrm" Text="流程管理" Enabled="false" /></p>
  <p><asp:HyperLink ID="hlMywork1" runat="server" NavigateUrl="~/ManuTree.aspx" Target="menuFrm" ImageUrl="~/images/role.gif" Text="我的工作" /><br />
  <asp:HyperLink ID="hyMywork2" runat="server" NavigateUrl="~/ManuTree.aspx" Target="menuFrm" Text="我的工作" /></p>
</body>
</html>
