<%@ Page Language="C#" AutoEventWireup="true" Inherits="Console.Process.Attributes" %>
<html>
<head><title>流程属性</title></head>
<body>
<form id="form1" runat="server">
<asp:Label ID="lbName" runat="server" />
<asp:GridView ID="gvList" runat="server" AutoGenerateColumns="false">
<Columns>
<asp:BoundField DataField="Key" HeaderText="名称" />
<asp:BoundField DataField="Value" HeaderText="值" />
</Columns>
</asp:GridView>
</form>
</body>
</html>
