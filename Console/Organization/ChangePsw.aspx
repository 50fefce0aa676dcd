<%@ Page Language="C#" AutoEventWireup="true" Inherits="Console.Organization.ChangePsw" %>
<%@ Register TagPrefix="ajax" Namespace="MagicAjax.UI.Controls" Assembly="MagicAjax" %>
<html>
<head><title>修改密码</title></head>
<body>
<form id="form1" runat="server">
<ajax:AjaxPanel ID="AjaxPanel1" runat="server">
旧密码 <asp:TextBox ID="txtoldpsw" runat="server" TextMode="Password" /><br />
新密码 <asp:TextBox ID="txtnewpsw" runat="server" TextMode="Password" /><br />
确认新密码 <asp:TextBox ID="txtpsw" runat="server" TextMode="Password" /><br />
<asp:Label ID="lbMessage" runat="server" />
<asp:ImageButton ID="bnSave" runat="server" AlternateText="保存" OnClick="bnSave_Click" />
</ajax:AjaxPanel>
</form>
</body>
</html>
