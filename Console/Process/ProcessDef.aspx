<%@ Page Language="C#" AutoEventWireup="true" Inherits="Console.Process.ProcessDef" %>
<%@ Register TagPrefix="ajax" Namespace="MagicAjax.UI.Controls" Assembly="MagicAjax" %>
<html>
<head><title>流程定义</title></head>
<body>
<form id="form1" runat="server">
<ajax:AjaxPanel ID="AjaxPanel1" runat="server">
<asp:GridView ID="gvList" runat="server" AutoGenerateColumns="false" AllowPaging="true" PagerSettings-Visible="false" OnRowCommand="gvList_RowCommand">
<Columns>
<asp:HyperLinkField DataTextField="NAME" HeaderText="名称" DataNavigateUrlFields="BID,NAME" DataNavigateUrlFormatString="ProcessView.aspx?pid={0}&amp;name={1}" />
<asp:BoundField DataField="Description" HeaderText="说明" />
<asp:HyperLinkField Text="启动" DataNavigateUrlFields="NAME" DataNavigateUrlFormatString="StartProcess.aspx?name={0}" />
<asp:TemplateField><ItemTemplate><asp:LinkButton runat="server" CommandName="DEL" CommandArgument='<%# Eval("BID") %>' Text="撤销" /></ItemTemplate></asp:TemplateField>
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
