<%@ Page Inherits="Console.Task.TaskForm" ValidateRequest="false" %>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>表单</title></head>
<body>
  <form id="form1" runat="server">
    <h3><asp:Label ID="lbTitle" runat="server" /></h3>
    日期：<asp:Label ID="lbDate" runat="server" />
    申请人：<asp:Label ID="lbName" runat="server" />
    部门：<asp:Label ID="lbDepartment" runat="server" />
    电话：<asp:Label ID="lbPhone" runat="server" />
    邮件：<asp:Label ID="lbMail" runat="server" />
    <div><asp:Label ID="xDocView" runat="server" /></div>
    <asp:Button ID="bnStart" runat="server" Text="提交" Visible="false" OnClick="bnStart_Click" />
    <asp:Button ID="bnSumit" runat="server" Text="提交" Visible="false" OnClick="bnSumit_Click" />
    <asp:Button ID="bnSave" runat="server" Text="保存" Visible="false" OnClick="bnSave_Click" />
    <asp:Button ID="bnBack" runat="server" Text="退回" Visible="false" OnClick="bnBack_Click" />
    <asp:Label ID="lbMessage" runat="server" />
  </form>
</body>
</html>
