<%@ Page Language="C#" AutoEventWireup="true" Inherits="Console.Organization.Power" %>
<%@ Register TagPrefix="ajax" Namespace="MagicAjax.UI.Controls" Assembly="MagicAjax" %>
<html>
<head><title>权限</title></head>
<body>
<form id="form1" runat="server">
<ajax:AjaxPanel ID="AjaxPanel1" runat="server">
<asp:CheckBox ID="cbOrganization" runat="server" Text="组织机构管理" />
<asp:CheckBox ID="cbProcess" runat="server" Text="流程管理" /><br />
<asp:CheckBoxList ID="cbUserPower" runat="server">
<asp:ListItem Value="0" Text="我发起的流程" />
<asp:ListItem Value="1" Text="我发起的流程" />
<asp:ListItem Value="2" Text="我的任务" />
<asp:ListItem Value="3" Text="我的任务" />
<asp:ListItem Value="4" Text="代理人管理" />
<asp:ListItem Value="5" Text="流程实例管理" />
<asp:ListItem Value="6" Text="用户登陆日志" />
<asp:ListItem Value="7" Text="我参与的流程" />
</asp:CheckBoxList>
<asp:CheckBoxList ID="cbProcessPower" runat="server" />
<asp:Label ID="lbMes" runat="server" />
<asp:ImageButton ID="bnSave" runat="server" AlternateText="保存" OnClick="bnSave_Click" />
<asp:ImageButton ID="bnClose" runat="server" AlternateText="关闭" OnClick="bnClose_Click" />
</ajax:AjaxPanel>
</form>
</body>
</html>
