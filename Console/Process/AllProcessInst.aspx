<%@ Page Language="C#" AutoEventWireup="true" Inherits="Console.Process.AllProcessInst" %>
<%@ Register TagPrefix="ajax" Namespace="MagicAjax.UI.Controls" Assembly="MagicAjax" %>
<html>
<head><title>流程实例管理</title></head>
<body>
<form id="form1" runat="server">
<ajax:AjaxPanel ID="AjaxPanel1" runat="server">
<asp:LinkButton ID="bnAll" runat="server" Text="全部" OnClick="bnAll_Click" />
<asp:LinkButton ID="bnQuery" runat="server" Text="查询" OnClick="bnQuery_Click" />
<asp:GridView ID="gvList" runat="server" AutoGenerateColumns="false" AllowPaging="true" PagerSettings-Visible="false" OnRowCommand="gvList_RowCommand">
<Columns>
<asp:HyperLinkField DataTextField="NAME" HeaderText="名称" DataNavigateUrlFields="BID,NAME" DataNavigateUrlFormatString="ProcessView.aspx?piid={0}&amp;name={1}" />
<asp:BoundField DataField="PROCESSDEFNAME" HeaderText="流程定义" />
<asp:BoundField DataField="INITIATOR" HeaderText="发起人" />
<asp:TemplateField HeaderText="状态"><ItemTemplate><%# GetState(Eval("PROCESSSTATE")) %></ItemTemplate></asp:TemplateField>
<asp:HyperLinkField Text="活动" DataNavigateUrlFields="BID,NAME" DataNavigateUrlFormatString="Activities.aspx?id={0}&amp;name={1}" />
<asp:HyperLinkField Text="属性" DataNavigateUrlFields="BID,NAME" DataNavigateUrlFormatString="Attributes.aspx?id={0}&amp;name={1}" />
<asp:TemplateField><ItemTemplate><asp:LinkButton runat="server" CommandName="CEL" CommandArgument='<%# Eval("BID") %>' Text="终止" /> <asp:LinkButton runat="server" CommandName="SUSPEND" CommandArgument='<%# Eval("BID") %>' Text="挂起" /> <asp:LinkButton runat="server" CommandName="RESUME" CommandArgument='<%# Eval("BID") %>' Text="恢复" /> <asp:LinkButton runat="server" CommandName="Remind" CommandArgument='<%# Eval("BID") %>' Text="催办" /> <asp:LinkButton runat="server" CommandName="report" CommandArgument='<%# Eval("BID") %>' Text="表单" /></ItemTemplate></asp:TemplateField>
</Columns>
</asp:GridView>
共<asp:Label ID="lbrecord" runat="server" />条 每页<asp:Label ID="lbpagerecord" runat="server" />条 第<asp:Label ID="lbcurpage" runat="server" />/<asp:Label ID="lballpage" runat="server" />页
<asp:ImageButton ID="bnFirst" runat="server" AlternateText="首页" OnClick="bnFirst_Click" />
<asp:ImageButton ID="bnProv" runat="server" AlternateText="上页" OnClick="bnProv_Click" />
<asp:ImageButton ID="bnNext" runat="server" AlternateText="下页" OnClick="bnNext_Click" />
<asp:ImageButton ID="bnEnd" runat="server" AlternateText="尾页" OnClick="bnEnd_Click" />
<input id="txtPage" type="text" size="3" runat="server" /><asp:ImageButton ID="bngo" runat="server" AlternateText="转到" OnClick="bngo_Click" />
<asp:Panel ID="pnView" runat="server" Visible="false">
名称 <asp:TextBox ID="txtName" runat="server" /><br />
发起人 <asp:TextBox ID="txtStarter" runat="server" /><br />
流程定义 <asp:TextBox ID="txtProcessdef" runat="server" /><br />
状态 <asp:DropDownList ID="ddlState" runat="server">
<asp:ListItem Value="-1" Text="全部" />
<asp:ListItem Value="3" Text="运行中" />
<asp:ListItem Value="4" Text="已完成" />
<asp:ListItem Value="5" Text="已终止" />
<asp:ListItem Value="6" Text="已挂起" />
</asp:DropDownList><br />
<asp:Label ID="lbMessage" runat="server" />
<asp:ImageButton ID="bnFind" runat="server" AlternateText="查询" OnClick="bnFind_Click" />
<asp:ImageButton ID="bnClose" runat="server" AlternateText="关闭" OnClick="bnClose_Click" />
</asp:Panel>
</ajax:AjaxPanel>
</form>
</body>
</html>
