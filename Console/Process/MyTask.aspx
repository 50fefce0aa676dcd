<%@ Page Language="C#" AutoEventWireup="true" Inherits="Console.Process.MyTask" %>
<%@ Register TagPrefix="ajax" Namespace="MagicAjax.UI.Controls" Assembly="MagicAjax" %>
<html>
<head><title>我的任务</title></head>
<body>
<form id="form1" runat="server">
<ajax:AjaxPanel ID="AjaxPanel1" runat="server">
<asp:DropDownList ID="ddlQuery" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlQuery_SelectedIndexChanged">
<asp:ListItem Value="0" Text="待办任务" />
<asp:ListItem Value="1" Text="催办任务" />
<asp:ListItem Value="2" Text="代理任务" />
<asp:ListItem Value="-1" Text="已办任务" />
</asp:DropDownList>
<asp:LinkButton ID="bnQuery" runat="server" Text="查询" OnClick="bnQuery_Click" />
<asp:GridView ID="gvList" runat="server" AutoGenerateColumns="false" AllowPaging="true" PagerSettings-Visible="false">
<Columns>
<asp:HyperLinkField DataTextField="DISPLAYNAME" HeaderText="任务" DataNavigateUrlFields="BID" DataNavigateUrlFormatString="../Task/TaskForm.aspx?taskid={0}" />
<asp:BoundField DataField="PROCNAME" HeaderText="流程" />
<asp:TemplateField HeaderText="处理人"><ItemTemplate><%# GetUser(Eval("PARTICIPANT")) %></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="状态"><ItemTemplate><%# GetState(Eval("TASKSTATES")) %></ItemTemplate></asp:TemplateField>
<asp:BoundField DataField="PRIORITY" HeaderText="优先级" />
<asp:BoundField DataField="STARTDATE" HeaderText="开始时间" />
</Columns>
</asp:GridView>
共<asp:Label ID="lbrecord" runat="server" />条 每页<asp:Label ID="lbpagerecord" runat="server" />条 第<asp:Label ID="lbcurpage" runat="server" />/<asp:Label ID="lballpage" runat="server" />页
<asp:ImageButton ID="bnFirst" runat="server" AlternateText="首页" OnClick="bnFirst_Click" />
<asp:ImageButton ID="bnProv" runat="server" AlternateText="上页" OnClick="bnProv_Click" />
<asp:ImageButton ID="bnNext" runat="server" AlternateText="下页" OnClick="bnNext_Click" />
<asp:ImageButton ID="bnEnd" runat="server" AlternateText="尾页" OnClick="bnEnd_Click" />
<input id="txtPage" type="text" size="3" runat="server" /><asp:ImageButton ID="bngo" runat="server" AlternateText="转到" OnClick="bngo_Click" />
<asp:Panel ID="pnView" runat="server" Visible="false">
任务 <asp:TextBox ID="txtName" runat="server" /><br />
处理人 <asp:TextBox ID="txtUser" runat="server" /><br />
流程 <asp:TextBox ID="txtProcess" runat="server" /><br />
<asp:Label ID="lbMessage" runat="server" />
<asp:ImageButton ID="bnFind" runat="server" AlternateText="查询" OnClick="bnFind_Click" />
<asp:ImageButton ID="bnClose" runat="server" AlternateText="关闭" OnClick="bnClose_Click" />
</asp:Panel>
</ajax:AjaxPanel>
</form>
</body>
</html>
