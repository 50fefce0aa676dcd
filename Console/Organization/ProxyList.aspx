<%@ Page Language="C#" AutoEventWireup="true" Inherits="Console.Organization.ProxyList" %>
<%@ Register TagPrefix="ajax" Namespace="MagicAjax.UI.Controls" Assembly="MagicAjax" %>
<html>
<head><title>代理人管理</title></head>
<body>
<form id="form1" runat="server">
<ajax:AjaxPanel ID="AjaxPanel1" runat="server">
<asp:LinkButton ID="bnNew" runat="server" Text="新增" OnClick="bnNew_Click" />
<asp:GridView ID="gvList" runat="server" AutoGenerateColumns="false" AllowPaging="true" PagerSettings-Visible="false" OnRowCommand="gvList_RowCommand">
<Columns>
<asp:HyperLinkField Text="修改" DataNavigateUrlFields="BID" DataNavigateUrlFormatString="EditProxy.aspx?id={0}" />
<asp:TemplateField><ItemTemplate><asp:LinkButton runat="server" CommandName="DEL" CommandArgument='<%# Eval("BID") %>' Text="取消" /></ItemTemplate></asp:TemplateField>
</Columns>
</asp:GridView>
共<asp:Label ID="lbrecord" runat="server" />条 每页<asp:Label ID="lbpagerecord" runat="server" />条 第<asp:Label ID="lbcurpage" runat="server" />/<asp:Label ID="lballpage" runat="server" />页
<asp:ImageButton ID="bnFirst" runat="server" AlternateText="首页" OnClick="bnFirst_Click" />
<asp:ImageButton ID="bnProv" runat="server" AlternateText="上页" OnClick="bnProv_Click" />
<asp:ImageButton ID="bnNext" runat="server" AlternateText="下页" OnClick="bnNext_Click" />
<asp:ImageButton ID="bnEnd" runat="server" AlternateText="尾页" OnClick="bnEnd_Click" />
<input id="txtPage" type="text" size="3" runat="server" /><asp:ImageButton ID="bngo" runat="server" AlternateText="转到" OnClick="bngo_Click" />
</ajax:AjaxPanel>
</form>
</body>
</html>
