<%@ Page Language="C#" AutoEventWireup="true" Inherits="Console.Process.EditProxy" %>
<%@ Register TagPrefix="ajax" Namespace="MagicAjax.UI.Controls" Assembly="MagicAjax" %>
<html>
<head><title>代理人</title></head>
<body>
<form id="form1" runat="server">
<ajax:AjaxPanel ID="AjaxPanel1" runat="server">
代理人 <asp:TextBox ID="txtName" runat="server" ReadOnly="true" /><br />
开始日期 <asp:TextBox ID="txtDate" runat="server" /><br />
结束日期 <asp:TextBox ID="txtEndDate" runat="server" /><br />
<table><tr><td>
<asp:ListBox ID="lbProcessFrom" runat="server" />
</td><td>
<asp:Button ID="bnProcessAdd" runat="server" Text="&gt;" OnClick="bnProcessAdd_Click" /><br />
<asp:Button ID="bnProcessDel" runat="server" Text="&lt;" OnClick="bnProcessDel_Click" />
</td><td>
<asp:ListBox ID="lbProcessTo" runat="server" />
</td></tr></table>
<asp:Label ID="lbMessage" runat="server" />
<asp:ImageButton ID="bnSave" runat="server" AlternateText="保存" OnClick="bnSave_Click" />
<asp:ImageButton ID="bnClose" runat="server" AlternateText="关闭" OnClick="bnClose_Click" />
</ajax:AjaxPanel>
</form>
</body>
</html>
