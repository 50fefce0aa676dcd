<%@ Page Inherits="Console.login.Login" %>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>登录</title></head>
<body>
  <form id="form1" runat="server">
    用户名：<asp:TextBox ID="txtName" runat="server" AutoPostBack="true" OnTextChanged="txtName_TextChanged" /><br />
    密码：<input id="txtPsw" type="password" runat="server" /><br />
    部门：<asp:DropDownList ID="ddlDepartment" runat="server" /><br />
    <asp:ImageMap ID="bnLogin" runat="server" ImageUrl="~/images/login.gif" AlternateText="登录" Width="80" Height="24" HotSpotMode="PostBack" OnClick="bnLogin_Click">
      <asp:RectangleHotSpot Left="0" Top="0" Right="80" Bottom="24" PostBackValue="login" AlternateText="登录" />
    </asp:ImageMap>
  </form>
</body>
</html>
