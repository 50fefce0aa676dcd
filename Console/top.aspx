<%@ Page Inherits="Console.top" %>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>工作流控制台</title></head>
<body>
  <asp:Label ID="lbUser" runat="server" />&nbsp;&nbsp;<asp:Label ID="lbDate" runat="server" />
</body>
</html>
