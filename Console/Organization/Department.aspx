<%@ Page Language="C#" AutoEventWireup="true" Inherits="Console.Organization.Department" %>
<%@ Register TagPrefix="ajax" Namespace="MagicAjax.UI.Controls" Assembly="MagicAjax" %>
<html>
<head><title>部门管理</title></head>
<body>
<form id="form1" runat="server">
<ajax:AjaxPanel ID="AjaxPanel1" runat="server">
<asp:LinkButton ID="bnNew" runat="server" Text="新增" OnClick="bnNew_Click" />
<asp:LinkButton ID="bnEdit" runat="server" Text="修改" OnClick="bnEdit_Click" />
<asp:LinkButton ID="bnDelete" runat="server" Text="删除" OnClick="bnDelete_Click" /><br />
<asp:TreeView ID="tvList" runat="server" OnSelectedNodeChanged="tvList_SelectedNodeChanged" />
名称 <asp:TextBox ID="txtName" runat="server" /><br />
上级部门 <asp:DropDownList ID="ddlParent" runat="server" /><br />
<asp:Label ID="lbMessage" runat="server" />
</ajax:AjaxPanel>
</form>
</body>
</html>
