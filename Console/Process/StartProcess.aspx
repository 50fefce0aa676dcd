<%@ Page Language="C#" AutoEventWireup="true" Inherits="Console.Process.StartProcess" %>
<html>
<head><title>启动流程</title></head>
<body>
<form id="form1" runat="server">
流程定义 <asp:TextBox ID="txtProcdef" runat="server" ReadOnly="true" /><br />
流程名称 <asp:TextBox ID="txtProcname" runat="server" /><br />
显示名称 <asp:TextBox ID="txtProcdisplayname" runat="server" /><br />
<asp:Label ID="lbMessage" runat="server" />
<asp:ImageButton ID="bnSave" runat="server" AlternateText="启动" OnClick="bnSave_Click" />
</form>
</body>
</html>
