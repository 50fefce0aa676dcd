<%@ Page Language="C#" AutoEventWireup="true" Inherits="Console.Process.Member" %>
<%@ Register TagPrefix="ajax" Namespace="MagicAjax.UI.Controls" Assembly="MagicAjax" %>
<html>
<head><title>添加成员</title></head>
<body>
<form id="form1" runat="server">
<ajax:AjaxPanel ID="AjaxPanel1" runat="server">
<asp:Label ID="lbTask" runat="server" />
<asp:LinkButton ID="lbReturn" runat="server" Text="返回" OnClick="lbReturn_Click" />
<table><tr><td valign="top">
<asp:TreeView ID="tvList" runat="server" OnSelectedNodeChanged="tvList_SelectedNodeChanged" />
</td><td valign="top">
<asp:GridView ID="gvList" runat="server" AutoGenerateColumns="false" AllowPaging="true" PagerSettings-Visible="false" OnRowCommand="gvList_RowCommand">
<Columns>
<asp:BoundField DataField="NAME" HeaderText="姓名" />
<asp:TemplateField><ItemTemplate><asp:LinkButton runat="server" CommandName="ASSIGN" CommandArgument='<%# Eval("BID") %>' Text="选择" /></ItemTemplate></asp:TemplateField>
</Columns>
</asp:GridView>
共<asp:Label ID="lbrecord" runat="server" />条 每页<asp:Label ID="lbpagerecord" runat="server" />条 第<asp:Label ID="lbcurpage" runat="server" />/<asp:Label ID="lballpage" runat="server" />页
<asp:ImageButton ID="bnFirst" runat="server" AlternateText="首页" OnClick="bnFirst_Click" />
<asp:ImageButton ID="bnProv" runat="server" AlternateText="上页" OnClick="bnProv_Click" />
<asp:ImageButton ID="bnNext" runat="server" AlternateText="下页" OnClick="bnNext_Click" />
<asp:ImageButton ID="bnEnd" runat="server" AlternateText="尾页" OnClick="bnEnd_Click" />
<input id="txtPage" type="text" size="3" runat="server" /><asp:ImageButton ID="bngo" runat="server" AlternateText="转到" OnClick="bngo_Click" />
</td></tr></table>
</ajax:AjaxPanel>
</form>
</body>
</html>
