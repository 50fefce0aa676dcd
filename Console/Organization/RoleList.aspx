<%@ Page Language="C#" AutoEventWireup="true" Inherits="Console.Organization.RoleList" %>
<%@ Register TagPrefix="ajax" Namespace="MagicAjax.UI.Controls" Assembly="MagicAjax" %>
<html>
<head><title>角色管理</title></head>
<body>
<form id="form1" runat="server">
<ajax:AjaxPanel ID="AjaxPanel1" runat="server">
<asp:LinkButton ID="bnNew" runat="server" Text="新增" OnClick="bnNew_Click" />
<asp:GridView ID="gvList" runat="server" AutoGenerateColumns="false" AllowPaging="true" PagerSettings-Visible="false" OnRowCommand="gvList_RowCommand">
<Columns>
<asp:BoundField DataField="NAME" HeaderText="名称" />
<asp:HyperLinkField Text="成员" DataNavigateUrlFields="BID,NAME" DataNavigateUrlFormatString="ManageUsers.aspx?type=role&id={0}&name={1}" />
<asp:HyperLinkField Text="权限" DataNavigateUrlFields="BID" DataNavigateUrlFormatString="Power.aspx?id={0}" />
<asp:TemplateField><ItemTemplate><asp:LinkButton runat="server" CommandName="EDT" CommandArgument='<%# Eval("BID") %>' Text="修改" /> <asp:LinkButton runat="server" CommandName="DEL" CommandArgument='<%# Eval("BID") %>' Text="删除" /></ItemTemplate></asp:TemplateField>
</Columns>
</asp:GridView>
共<asp:Label ID="lbrecord" runat="server" />条 每页<asp:Label ID="lbpagerecord" runat="server" />条 第<asp:Label ID="lbcurpage" runat="server" />/<asp:Label ID="lballpage" runat="server" />页
<asp:ImageButton ID="bnFirst" runat="server" AlternateText="首页" OnClick="bnFirst_Click" />
<asp:ImageButton ID="bnProv" runat="server" AlternateText="上页" OnClick="bnProv_Click" />
<asp:ImageButton ID="bnNext" runat="server" AlternateText="下页" OnClick="bnNext_Click" />
<asp:ImageButton ID="bnEnd" runat="server" AlternateText="尾页" OnClick="bnEnd_Click" />
<input id="txtPage" type="text" size="3" runat="server" /><asp:ImageButton ID="bngo" runat="server" AlternateText="转到" OnClick="bngo_Click" />
<asp:Panel ID="pnView" runat="server" Visible="false">
名称 <asp:TextBox ID="txtName" runat="server" /> <asp:Label ID="lbID" runat="server" /><br />
<asp:Label ID="lbMessage" runat="server" />
<asp:ImageButton ID="bnSave" runat="server" AlternateText="保存" OnClick="bnSave_Click" />
<asp:ImageButton ID="bnClose" runat="server" AlternateText="关闭" OnClick="bnClose_Click" />
</asp:Panel>
</ajax:AjaxPanel>
</form>
</body>
</html>
