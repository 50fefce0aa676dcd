<%@ Page Inherits="Console.ManuTree" %>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>我的工作</title></head>
<body>
  <form id="form1" runat="server">
    <asp:TreeView ID="tvMenu" runat="server">
      <Nodes>
        <asp:TreeNode Text="我的工作" ImageUrl="~/images/role.gif" SelectAction="Expand" />
      </Nodes>
    </asp:TreeView>
  </form>
</body>
</html>
